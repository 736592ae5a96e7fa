/*
 * Drives a spawned villager's looks and errands. On Awake it copies inspector key/value lists into
 * lookup tables. On each animation change it hides every particle, tool and carried-product model
 * and shows only what the new animation needs, and it scales walk-style clip speed to the
 * path-follower's move speed. A click spends mana to refill hunger and start happiness, releasing
 * any building jobs. Food-table and warehouse errands request one path per candidate, match each
 * result to a building in the shared _paths map by its end point, and act once every candidate has
 * a path, choosing the shortest.
 */
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public abstract class BaseCharacter : ICharacter
{
  public int num;
  /// <summary>
  /// Mana removed from the shared product store by each successful god-hand click in MouseDown.
  /// </summary>
  public int happinessMagicManaCost = 50;
  /// <summary>
  /// Duration passed to happiness.Cast when that click succeeds.
  /// </summary>
  public float happinessLifeTime = 30f;

  public bool isDragable = true;
  public Happiness happiness = new Happiness();

  public MeshRenderer shadow;
  public AudioSource audioSource;
  public MeshRenderer GUI_Texture;
  public Camera faceCamera;

  public string Name;
  public string Comment;

  public Products.ProductItem Product;
  /// <summary>
  /// Only subclasses can set this; outside code reads it through IsBusy.
  /// </summary>
  protected bool _IsBusy;
  public bool IsBusy
  {
    get
    {
      return _IsBusy;
    }
  }

  public CharacterVars.CharTypes CharacterType;

  public GameObject hairGO;
  public GameObject faceGO;
  public List<Material> faceTexures;
  /// <summary>
  /// Unity does not serialize Dictionary fields, so these pairs are copied into products in Awake;
  /// a repeated key makes Dictionary.Add throw there.
  /// </summary>
  [System.Serializable()]
  public class productData
  {
    public Products.ProductTypes _key;
    public GameObject _value;
  }
  public List<productData> productsGO;
  /// <summary>
  /// Copied into animationParticles in Awake, one particle system per animation key.
  /// </summary>
  [System.Serializable()]
  public class ParticlData
  {
    public CharacterVars.Animations _key;
    public ParticleSystem _value;
  }
  public List<ParticlData> particles;
  /// <summary>
  /// Copied into animationTools in Awake; one animation can show several tool objects at once.
  /// </summary>
  [System.Serializable()]
  public class ToolData
  {
    public List<GameObject> _value;
    public CharacterVars.Animations _key;
  }
  public List<ToolData> tools;
  /// <summary>
  /// These three tables are null until Awake fills them, so CrossfadeAnimation depends on Awake
  /// having run.
  /// </summary>
  public Dictionary<CharacterVars.Animations, ParticleSystem> animationParticles;
  public Dictionary<CharacterVars.Animations, List<GameObject>> animationTools;
  public Dictionary<Products.ProductTypes, GameObject> products;

  /// <summary>
  /// Clamps the move speed to at least 1000 and sets the listed movement clips to speed/10000. For
  /// example, 500 becomes 1000 with clip speed 0.1, and 20000 stays 20000 with clip speed 2.0.
  /// Returns the speed actually applied; clips missing from the model are skipped.
  /// </summary>
  public float UpdateSpeed(float newspeed)
  {
    newspeed = Mathf.Max(1000.0f, newspeed);
    var animSpeed = newspeed / 10000.0f;
    // Fetched lazily so a call before Awake still finds the component.
    if (_aStarAI == null) _aStarAI = GetComponent<AStarAI>();
    _aStarAI.speed = newspeed;
    var model = AnimationObject.animation;
    // Only these walking-style clips are scaled; work and idle clips keep their own speed.
    List<string> animationNames = new List<string>() { CharacterVars.Animations.walk.ToString(), CharacterVars.Animations.fear.ToString(), CharacterVars.Animations.walktired.ToString(), CharacterVars.Animations.walkhunger.ToString(), CharacterVars.Animations.carry.ToString() };
    foreach (var name in animationNames)
    {
      if (model[name] != null)
      {
        model[name].speed = animSpeed;
      }
    }
    return _aStarAI.speed;
  }

  /// <summary>
  /// Re-applies the clamp and clip scaling to the follower's current speed.
  /// </summary>
  public float UpdateSpeed()
  {
    if (_aStarAI == null) _aStarAI = GetComponent<AStarAI>();
    return UpdateSpeed(_aStarAI.speed);
  }

  /// <summary>
  /// When the animation is not already playing, resets all particles, audio, tools and product
  /// models, then turns on what the new animation needs and swaps the face texture. Tools are
  /// refreshed on every call. The result is whatever the string-based crossfade returns.
  /// </summary>
  public bool CrossfadeAnimation(CharacterVars.Animations anim)
  {
    if (!AnimationObject.animation.IsPlaying(anim.ToString()))
    {
      foreach (var particle in animationParticles.Values)
      {
        particle.Stop();
        particle.renderer.enabled = false;
      }
      if (audioSource != null)
      {
        audioSource.Stop();
        // The clip is replaced only when the sound table has one; otherwise SoundPlay, which
        // checks the same table, plays nothing.
        if (SoundsCharacters.animationSounds.ContainsKey(anim))
        {
          audioSource.clip = SoundsCharacters.animationSounds[anim];
        }
        if (PassFilter != null)
        {
          PassFilter.cutoffFrequency = Random.Range(5100f, 5000f);
        }
      }
      foreach (var tool in animationTools.Values)
      {
        foreach (var tool2 in tool)
        {
          tool2.renderer.enabled = false;
        }
      }
      foreach (var product in products.Values)
      {
        product.renderer.enabled = false;
      }
      switch (anim)
      {
        // Shows the model for the carried product type, or the Meat model when that type has none;
        // Product must be non-null here.
        case CharacterVars.Animations.carry:
          {
            if (products.ContainsKey(Product.Type))
            {
              products[Product.Type].renderer.enabled = true;
            }
            else if (products.ContainsKey(Products.ProductTypes.Meat))
            {
              products[Products.ProductTypes.Meat].renderer.enabled = true;
            }
            break;
          }
        // brake loops both sound and particles, and the work animations below loop only their
        // sound; other animations get one-shot effects through OnAnimationEvent.
        case CharacterVars.Animations.brake:
          {
            SoundPlay(anim, true);
            ParticlPlay(anim, true);
            break;
          }
        case CharacterVars.Animations.gather:
        case CharacterVars.Animations.water:
        case CharacterVars.Animations.trade:
        case CharacterVars.Animations.eating:
          {
            SoundPlay(anim, true);
            break;
          }
        default:
          {
            break;
          }
      }
      // GhostMan models keep the face on material 2, others on material 1.
      int faceMaterialIndex = CharacterType == CharacterVars.CharTypes.GhostMan ? 2 : 1;
      // faceTexures is indexed by the enum ordinal, so its order must follow Animations: carry is
      // 14 and uses faceTexures[14]. A shorter list just skips the swap.
      if (faceGO != null && faceGO.renderer.materials.Length > faceMaterialIndex && faceTexures.Count > (int)anim)
      {
        faceGO.renderer.materials[faceMaterialIndex].mainTexture = faceTexures[(int)anim].mainTexture;
      }
    }
    // Tools are reset even when the animation is already running, so the visible tools always
    // match anim.
    foreach (var tool in animationTools.Values)
    {
      foreach (var tool2 in tool)
      {
        tool2.renderer.enabled = false;
      }
    }
    if (animationTools.ContainsKey(anim))
    {
      foreach (var tool in animationTools[anim])
      {
        tool.renderer.enabled = true;
      }
    }
    // Enum names are already lower case, so ToLower keeps them equal to the clip names
    // CustomAnimation uses.
    return CrossfadeAnimation(anim.ToString().ToLower());
  }
  /// <summary>
  /// Does nothing when the animation has no particle system; chop keeps the loop setting from its
  /// asset.
  /// </summary>
  private void ParticlPlay(CharacterVars.Animations anim, bool loop)
  {
    if (animationParticles != null && animationParticles.ContainsKey(anim))
    {
      if (anim != CharacterVars.Animations.chop)
      {
        animationParticles[anim].loop = loop;
      }
      animationParticles[anim].renderer.enabled = true;
      animationParticles[anim].Play();
    }
  }
  /// <summary>
  /// Plays whatever clip audioSource currently holds, which CrossfadeAnimation set for this
  /// animation.
  /// </summary>
  private void SoundPlay(CharacterVars.Animations anim, bool loop)
  {
    if (audioSource != null && SoundsCharacters.animationSounds.ContainsKey(anim))
    {
      audioSource.loop = loop;
      audioSource.Play();
    }
  }
  protected AStarAI _aStarAI;
  protected Seeker _seeker;
  private AudioLowPassFilter PassFilter;

  /// <summary>
  /// Runs on each event from AnimationEventHolder and plays that animation's particles and sound
  /// once, without looping.
  /// </summary>
  private void OnAnimationEvent(CharacterVars.Animations i)
  {
    ParticlPlay(i, false);
    SoundPlay(i, false);
  }

  /// <summary>
  /// Subscribes to animation events, caches components, applies the speed clamp, builds the three
  /// lookup tables and hides all effects; the rest of the class assumes this ran. AnimationObject
  /// must be assigned beforehand.
  /// </summary>
  public void Awake()
  {
    var evHolder = AnimationObject.GetComponent<AnimationEventHolder>();
    if (evHolder != null)
    {
      evHolder.AnimationEvent += OnAnimationEvent;
    }
    _seeker = GetComponent<Seeker>();
    _aStarAI = GetComponent<AStarAI>();
    UpdateSpeed(_aStarAI.speed);
    // The low-pass filter is added only when the object has an AudioSource; CrossfadeAnimation
    // checks PassFilter for null before using it.
    if (audio != null)
    {
      PassFilter = gameObject.AddComponent<AudioLowPassFilter>();
    }
    animationParticles = new Dictionary<CharacterVars.Animations, ParticleSystem>();
    foreach (var p in particles)
    {
      animationParticles.Add(p._key, p._value);
    }

    products = new Dictionary<Products.ProductTypes, GameObject>();
    foreach (var p in productsGO)
    {
      products.Add(p._key, p._value);
    }

    animationTools = new Dictionary<CharacterVars.Animations, List<GameObject>>();
    foreach (var t in tools)
    {
      animationTools.Add(t._key, t._value);
    }
    foreach (var particle in animationParticles.Values)
    {
      particle.Stop();
      particle.renderer.enabled = false;
    }

    if (audioSource != null)
    {
      audioSource.Stop();
    }

    if (_aStarAI == null) _aStarAI = GetComponent<AStarAI>();

    foreach (var tool in animationTools.Values)
    {
      foreach (var tool2 in tool)
      {
        tool2.renderer.enabled = false;
      }
    }
    foreach (var product in products.Values)
    {
      product.renderer.enabled = false;
    }
  }

  /// <summary>
  /// Picks a random name for the character type (empty when no names are loaded) and posts a
  /// localized spawn message with it.
  /// </summary>
  public override void AfterSpawn()
  {
    Name = CharacterVars.GetRandomName(CharacterType);

    MessageSystem.AddMessage(LocalizationVars.Instance.localizationStrings.GetString("ids_spawn") + ": " + Name);
    AfterSpawnMain();
  }

  public void AfterSpawnMain()
  {
  }

  /// <summary>
  /// Quest skeletons ignore clicks. With god hand on and enough mana, it refills hunger, starts
  /// happiness, tells each building targeted by a queued state that this worker left, and puts a
  /// "good" animation state first. If RemoveProduct fails, nothing changes.
  /// </summary>
  public void MouseDown()
  {
    if (CharacterType != CharacterVars.CharTypes.QuestSkelet)
    {
      if (GameVars.Instance.isGodHand)
      {
        if (GameVars.Instance.products.RemoveProduct(new Products.ProductItem(Products.ProductTypes.Mana, happinessMagicManaCost)))
        {
          hunger.hunger = 100;
          happiness.Cast(happinessLifeTime);
          var beh = StateBehaviours;
          foreach (var curBehaviour in beh)
          {
            if (curBehaviour.Target != null)
            {
              var workEl = curBehaviour.Target.GetComponent<BaseBuilding>();
              if (workEl != null)
              {
                workEl.WorkedLeaved(this);
              }
            }
          }
          // The string argument makes CustomAnimation use the string crossfade path.
          InsertStateList(new List<ICharacter.BehaviourState> {
            new ICharacter.BehaviourState(typeof(CustomAnimation), null, CharacterVars.Animations.good.ToString())
          });

        }

      }
    }
  }

  /// <summary>
  /// Resets _paths and fires one path request per food table; all requests share one callback,
  /// which decides after the last path arrives. Without a Seeker it only logs an error.
  /// </summary>
  public void GoToNearestFoodTable()
  {
    _paths = new Dictionary<GameObject, Path>();
    if (_seeker != null)
    {
      foreach (var foodtable in SystemVars.Instance.FoodTableList)
      {
        _seeker.StartPath(transform.position, foodtable.GetWorkPointPos(), OnPathToFoodtableComplete);
      }
    }
    else
    {
      Debug.LogError("can't find 'seeker' component on " + gameObject.name);
      return;
    }
  }

  /// <summary>
  /// A Path carries no table reference, so each result goes to the unmatched table nearest its last
  /// waypoint. An empty path gives distance 0, so the first unmatched table takes it.
  /// </summary>
  protected void OnPathToFoodtableComplete(Path p)
  {
    float minLen = float.PositiveInfinity;
    BaseBuilding tableAtPathEnd = null;

    foreach (var table in SystemVars.Instance.FoodTableList)
    {
      if (_paths.ContainsKey(table.gameObject)) continue;
      var distance = 0.0f;
      if (p.vectorPath.Count > 0)
      {
        distance = Vector3.Distance(table.transform.position, p.vectorPath[p.vectorPath.Count - 1]);
      }
      if (distance < minLen)
      {
        minLen = distance;
        tableAtPathEnd = table;
      }
    }

    _paths.Add(tableAtPathEnd.gameObject, p);

    // Only the final callback continues: with 3 tables, the third result puts a Work state aimed
    // at the table with the shortest path first.
    if (_paths.Count == SystemVars.Instance.FoodTableList.Count)
    {
      var behList = StateBehaviours;
      behList.Insert(0, new ICharacter.BehaviourState(typeof(Work), GetNearestGO(_paths)));
      SetStateList(behList);
    }
  }
  /// <summary>
  /// Shared by both errands and reset at the start of each; maps a building object to its returned
  /// path.
  /// </summary>
  private Dictionary<GameObject, Path> _paths;

  #region GO TO STORE ROUTINE
  /// <summary>
  /// Queues every warehouse for a coroutine that requests paths one at a time. Without a Seeker it
  /// fetches one for the next call, logs an error and stops.
  /// </summary>
  public void GetNearestWarehouse()
  {
    _paths = new Dictionary<GameObject, Path>();
    if (_seeker != null)
    {
      var tmpQueue = new Queue<WarehouseBuilding>(SystemVars.Instance.WarehouseList);
      StartCoroutine(WarehouseCoroutine(tmpQueue));
    }
    else
    {
      _seeker = GetComponent<Seeker>();
      Debug.LogError("can't find 'seeker' component on " + gameObject.name);
      return;
    }
  }

  /// <summary>
  /// Requests the next path only once _paths holds as many entries as warehouses already dequeued,
  /// checking every fixed update. With 3 warehouses: request one, wait for 1 match, request two,
  /// wait for 2, request three, then exit.
  /// </summary>
  private System.Collections.IEnumerator WarehouseCoroutine(Queue<WarehouseBuilding> queue)
  {
    var warehouse = queue.Dequeue();
    _seeker.StartPath(transform.position, warehouse.GetWorkPointPos(), OnPathToWareHouseComplete);

    while (queue.Count > 0)
    {
      if (_paths.Count == SystemVars.Instance.WarehouseList.Count - queue.Count)
      {
        warehouse = queue.Dequeue();
        _seeker.StartPath(transform.position, warehouse.GetWorkPointPos(), OnPathToWareHouseComplete);
      }
      yield return new WaitForFixedUpdate();
    }
    yield return null;
  }
  /// <summary>
  /// Matches the path to the nearest unmatched warehouse by end point, or by distance to the
  /// character when the path is empty; a missing or duplicate match is ignored. After the last
  /// warehouse, the current state's building, or else the next state's GardenCell or Farm, sends
  /// the character to the warehouse with the shortest path.
  /// </summary>
  protected void OnPathToWareHouseComplete(Path p)
  {
    float minLen = float.PositiveInfinity;
    WarehouseBuilding warehouseAtPathEnd = null;

    foreach (var warehouse in SystemVars.Instance.WarehouseList)
    {
      if (_paths.ContainsKey(warehouse.gameObject)) continue;
      var distance = 0.0f;
      if (p.vectorPath.Count > 0)
      {
        distance = Vector3.Distance(warehouse.transform.position, p.vectorPath[p.vectorPath.Count - 1]);
      }
      else
      {
        distance = Vector3.Distance(warehouse.transform.position, transform.position);
      }
      if (distance < minLen)
      {
        minLen = distance;
        warehouseAtPathEnd = warehouse;
      }
    }

    if (warehouseAtPathEnd != null && !_paths.ContainsKey(warehouseAtPathEnd.gameObject))
    {
      _paths.Add(warehouseAtPathEnd.gameObject, p);
    }

    if (_paths.Count == SystemVars.Instance.WarehouseList.Count)
    {
      if (CurrentState.Target != null)
      {
        var work = CurrentState.Target.GetComponent<BaseBuilding>();
        if (work != null)
        {
          work.SendCharacterToBase(this, GetNearestGO(_paths));
        }
      }
      else if (StateBehaviours.Count > 1)
      {
        var currentFrame = StateBehaviours[1];
        if (currentFrame.Target != null)
        {
          var workGardenCell = currentFrame.Target.GetComponent<GardenCell>();
          if (workGardenCell != null)
          {
            workGardenCell.SendCharacterToBase(this, GetNearestGO(_paths));
          }
          var workFarm = currentFrame.Target.GetComponent<Farm>();
          if (workFarm != null)
          {
            workFarm.SendCharacterToBase(this, GetNearestGO(_paths));
          }
        }
      }
    }
  }
  #endregion

  /// <summary>
  /// Returns the key whose path AStarAI measures shortest, or null for an empty map.
  /// </summary>
  private GameObject GetNearestGO(Dictionary<GameObject, Path> paths)
  {
    GameObject nearest = null;
    float minLen = float.PositiveInfinity;

    foreach (var pathEl in paths)
    {
      AStarAI aStarPath = GetComponent<AStarAI>();
      var curr = aStarPath.CalcPathDistance(pathEl.Value);
      if (curr < minLen)
      {
        minLen = curr;
        nearest = pathEl.Key;
      }
    }
    return nearest;
  }

  /// <summary>
  /// Turns the hover cursor flag on for every type except quest skeletons.
  /// </summary>
  public void MouseOver()
  {
    if (CharacterType != CharacterVars.CharTypes.QuestSkelet)
    {
      SystemVars.Instance.cursorActive = true;
    }
  }

  /// <summary>
  /// Clears the same flag on exit, again skipping quest skeletons.
  /// </summary>
  public void MouseExit()
  {
    if (CharacterType != CharacterVars.CharTypes.QuestSkelet)
    {
      SystemVars.Instance.cursorActive = false;
    }
  }

  #region hunger
  /// <summary>
  /// Serializable hunger tuning values edited in the inspector.
  /// </summary>
  [System.Serializable]
  public class HungerV
  {
    public float hungerFullTime;
    public float workHungerMultiply;
    public Products.ProductItem fullHungerProductCount;
  }
  public HungerV hungerVars;
  /// <summary>
  /// MouseDown sets hunger.hunger to 100; IdleWalk reads it and slows the walk when it is 1 or
  /// less.
  /// </summary>
  public Hunger hunger;

  #endregion
}
