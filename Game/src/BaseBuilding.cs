/*
 * Shared base for worker-driven buildings. A character asks GetAndAssignWorkPoint for a waypoint,
 * walks there and reports through WorkerArrived. Update then advances workingTimeLapsed faster
 * with more and happier workers, and calls the subclass's WorkingTimeElapsed with a random worker
 * once WorkingTime is reached. Two dictionaries track waypoints: one for characters still walking
 * to a point, one for those who arrived; WorkedLeaved and Update's distance check release them.
 * Leveling runs through LevelUp's coroutine, whose BuildingLevel setter swaps textures, work time
 * and product amount per level. Start must run before workers arrive, since it creates WorkersList
 * and both dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is the basic for each building.
/// </summary>
public abstract class BaseBuilding : IWorkable, IActivate, IBuilding
{
    public enum BuildingType
    {
        Loot,
        Farm,
        Mine,
        University,
        Warehouse,
        Build,
        FoodTable,
        House,
        Treasure
    }

    /// <summary>
    /// The explicit zero start makes the numeric values follow declaration order, and buildingId is
    /// passed with the new level to InvokeBuildLevelUpEvent, so reordering entries changes the
    /// values listeners receive.
    /// </summary>
    public enum BuildingId
    {
        warehouse = 0,
        house1,
        house2,
        house3,
        house4,
        house5,
        house6,
        laboratory,
        workshop,
        tradepost,
        souvenirshop,
        kitchen,
        hotel,
        circus,
        managenerator,
        farm1,
        farm2,
        sawmill1,
        sawmill2,
        mine1,
        mine2
    }

    /// <summary>
    /// Textures for one level, picked by BuildingLevel from BuildingLevelTextures: back and
    /// mainLight go to the two renderers, and the pulsing pair goes to LightPulsing only when both
    /// of them are set.
    /// </summary>
    [Serializable]
    public class LevelBuildingTexture
    {
        public Texture back;
        public Texture mainLight;
        public Texture pulsingLight;
        public Texture brightLight;
    }

    public AudioClip audioClipMouse;
    public AudioClip audioClip;
    public AudioSource _audio;

    public string Name;
    public SystemVars.GUIDepths guiDepth = SystemVars.GUIDepths.OtherGUI;
    public float WorkingTime;
    /// <summary>
    /// Indexed directly by level; a level at or past its count keeps the previous WorkingTime.
    /// </summary>
    public List<float> WorkingTimePerLevel;
    /// <summary>
    /// Seconds needed to reach the next level, indexed by the current level; a missing entry falls
    /// back to 5 seconds in both LevelUp and OnGUI.
    /// </summary>
    public List<float> levelUpTime;
    public BuildingType Type;
    public BuildingId buildingId;
    public Products.ProductItem Product;
    /// <summary>
    /// Indexed by level minus one, so level 1 reads entry 0 and level 0 leaves Product.Amount
    /// unchanged.
    /// </summary>
    public List<int> ProductPerLevel;
    public float workHungerMultiply = 1.3f;
    public float workTiredMultiply = 1.3f;
    /// <summary>
    /// Overwritten in Start with the waypoint count (at least 1), so the inspector value only
    /// matters before Start runs.
    /// </summary>
    public int workersMaximum = 3;

    public Renderer changeTextureGoRenderer;
    public Renderer changeLightGoRenderer;
    public bool _needartifact;
    public Artifacts.ArtifactTypes _art;
    public bool addtooltip;
    public List<AMagic> magicList;
    public List<LevelBuildingTexture> BuildingLevelTextures;
    public int WorkersCount;

    public CharacterVars.Animations waitAnimation;
    public CharacterVars.Animations workAnimation = CharacterVars.Animations.brake;
    public List<Transform> workWaypoints;

    /// <summary>
    /// Characters that have arrived at their assigned waypoint, mapped to that waypoint.
    /// </summary>
    private Dictionary<ICharacter, Transform> _occupiedWorkWaypoints;
    /// <summary>
    /// Characters given a waypoint but not yet arrived; WorkerArrived moves their entry to the
    /// occupied dictionary.
    /// </summary>
    private Dictionary<ICharacter, Transform> _occupingWorkWaypoints;

    public bool activateWhenZoneActivates = true;

    [HideInInspector]
    public float magicWorkSpeedUp = 1.0f;
    public List<ParticleSystem> magicParticls;
    private LightPulsing _lightPulsing;

    /// <summary>
    /// set to 'true' if you want to accelerate the build from the editor
    /// </summary>
    public static bool build = false;

    /// <summary>
    /// Seconds left in the current level-up; while above zero, OnGUI draws a progress bar.
    /// </summary>
    public float _levelingUp = 0;
    /// <summary>
    /// Recomputed in Update from the worker count and happiness.
    /// </summary>
    private int _workingTimeMultiplyer;

    /// <summary>
    /// Seconds of weighted work accumulated toward WorkingTime; reset to zero after each finished
    /// cycle.
    /// </summary>
    public float workingTimeLapsed;
    public int _buildingLevel;

    private House _house;
    private Hotel _hotel;
    private Managenerator _managenerator;
    private Treasure _treasure;

    private Vector3 _mouseDown = Vector3.zero;

    public Vector3 RotateCharacter = Vector3.zero;
    public bool LookAt = true;

    public List<BaseCharacter> WorkersList { get; set; }

    public int BuildingLevel
    {
        get
        {
            return _buildingLevel;
        }
        set
        {
            // Stored first so the per-level lookups below and the BuildingLevelUp hook see the new
            // level.
            _buildingLevel = value;
            // Textures change only when an entry exists for this level; higher levels keep the
            // last textures shown.
            if (BuildingLevelTextures.Count > value)
            {
                if (BuildingLevelTextures.Count > value && changeTextureGoRenderer != null)
                {
                    changeTextureGoRenderer.material.mainTexture = BuildingLevelTextures[value].back;
                }
                if (changeLightGoRenderer != null)
                {
                    changeLightGoRenderer.material.mainTexture = BuildingLevelTextures[value].mainLight;
                }
                if (_lightPulsing != null && BuildingLevelTextures[value].pulsingLight != null && BuildingLevelTextures[value].brightLight!=null)
                {
                    _lightPulsing.ligthningMaterialPulsing.mainTexture = BuildingLevelTextures[value].pulsingLight;
                    _lightPulsing.ligthningMaterialOver.mainTexture = BuildingLevelTextures[value].brightLight;
                }
            }



            if (_buildingLevel < WorkingTimePerLevel.Count)
            {
                WorkingTime = WorkingTimePerLevel[_buildingLevel];
            }
            // Example: reaching level 2 with ProductPerLevel {1, 3, 5} sets Amount to 3.
            if (ProductPerLevel.Count > 0 && _buildingLevel > 0)
            {
                Product.Amount = ProductPerLevel[_buildingLevel - 1];
            }

            // Raised after work time and product amount are updated, then the overridable
            // BuildingLevelUp hook runs.
            GameVars.Instance.InvokeBuildLevelUpEvent(buildingId, value);

            BuildingLevelUp();
        }
    }

    /// <summary>
    /// The default hook plays the strike sound; subclasses can override it to react to a new level.
    /// </summary>
    protected virtual void BuildingLevelUp()
    {
        Audio.Play(Audio.Type.strike);
    }

    protected abstract void WorkingTimeElapsed(BaseCharacter bchar);

    /// <summary>
    /// Returns true only when the character is newly registered as a worker; a character already in
    /// the list gets false and no changes. When all slots are taken, the character's behaviour list
    /// is cleared and a message is keyed by the limit, e.g. workersMaximum 3 looks up
    /// "ids_noMoreSlots3".
    /// </summary>
    public override bool WorkerArrived(BaseCharacter character)
    {
        if (_treasure != null)
        {
            // The treasure tutorial dialog appears on the first arrival at a building with a
            // Treasure component; the flag then blocks repeats.
            if (!Finished.treasuretutorial)
            {
                DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Assistant,
                    LocalizationVars.Instance.localizationStory.GetString("ids_treasuretutorial"), true, true));
				Finished.treasuretutorial = true;
            }
        }


        if (!WorkersList.Contains(character))
        {
            if (WorkersList.Count >= workersMaximum)
            {
                // With a zero limit no message is shown, but the character is still turned away.
                if (workersMaximum > 0)
                {
                    MessageSystem.AddMessage(LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_noMoreSlots" + workersMaximum));
                }
                character.SetStateList(new List<ICharacter.BehaviourState>());
                return false;
            }
            WorkersList.Add(character);

            if (LookAt)
            {
                // The target keeps the character's own height, so LookAt only turns it around the
                // vertical axis.
                Vector3 pos = new Vector3(transform.position.x, character.transform.position.y, transform.position.z);
                character.transform.LookAt(pos);
            }
            // Applied on top of the facing as a relative Euler rotation; for example, (0, 90, 0)
            // turns the worker a quarter turn.
            character.transform.Rotate(RotateCharacter);

            // Moves the reservation into the occupied dictionary, where Update's distance check
            // and WorkedLeaved govern its release.
            if (_occupingWorkWaypoints.ContainsKey(character))
            {
                _occupiedWorkWaypoints.Add(character, _occupingWorkWaypoints[character]);
                _occupingWorkWaypoints.Remove(character);
            }

            // Hunger grows faster while working; WorkedLeaved resets the multiplier to 1.
            character.hungerVars.workHungerMultiply = this.workHungerMultiply;
            character.CrossfadeAnimation(workAnimation);
            return true;
        }
        return false;
    }

    public void LevelUp()
    {
        // Example: at level 1 with levelUpTime {10, 20} the countdown starts at 20 seconds; at
        // level 2 it falls back to 5.
        _levelingUp = (levelUpTime.Count > BuildingLevel) ? levelUpTime[BuildingLevel] : 5;
        StartCoroutine(LevelingUp());
    }

    /// <summary>
    /// Subtracts frame time after each physics-step wait, then increments BuildingLevel once, which
    /// runs the setter's per-level updates.
    /// </summary>
    IEnumerator LevelingUp()
    {
        while (_levelingUp > 0)
        {
            _levelingUp -= Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
        BuildingLevel++;
    }

    public abstract void SendCharacterToBase(BaseCharacter character, GameObject _base);

    /// <summary>
    /// Does nothing for a character not in WorkersList; otherwise stops its particle effects, frees
    /// its occupied waypoint and restores normal hunger.
    /// </summary>
    public virtual void WorkedLeaved(BaseCharacter character)
    {
        if (WorkersList.Contains(character))
        {
            WorkersList.Remove(character);


            foreach (BaseCharacter.ParticlData data in character.particles)
            {
                data._value.Stop();
            }

            if (_occupiedWorkWaypoints.ContainsKey(character))
            {
                _occupiedWorkWaypoints.Remove(character);
            }
            character.hungerVars.workHungerMultiply = 1.0f;
        }
    }

    /// <summary>
    /// Enables the collider only when the building is set to follow zone activation.
    /// </summary>
    public void ActivateObject()
    {
        if (activateWhenZoneActivates && gameObject.collider != null)
        {
            gameObject.collider.enabled = true;
        }
    }

    /// <summary>
    /// Repeated calls for a character that already holds a point return that same point. Otherwise
    /// it reserves the nearest waypoint that is neither reserved nor occupied. When all are taken
    /// it returns the first waypoint without reserving it, and with no waypoints it returns the
    /// building's own position.
    /// </summary>
    public override Vector3 GetAndAssignWorkPoint(ICharacter character)
    {
        if (workWaypoints != null && workWaypoints.Count > 0)
        {
            if (_occupingWorkWaypoints.ContainsKey(character))
            {
                return _occupingWorkWaypoints[character].position;
            }

            if (_occupiedWorkWaypoints.ContainsKey(character))
            {
                return _occupiedWorkWaypoints[character].position;
            }

            // Works on a copy so removals leave the configured waypoints intact.
            List<Transform> freeWorkWithoutOccupied = new List<Transform>(workWaypoints);

            foreach (var occupiedWorkPoint in _occupiedWorkWaypoints.Values)
            {
                freeWorkWithoutOccupied.Remove(occupiedWorkPoint);
            }

            foreach (var occupingWorkPoint in _occupingWorkWaypoints.Values)
            {
                if (freeWorkWithoutOccupied.Contains(occupingWorkPoint))
                    freeWorkWithoutOccupied.Remove(occupingWorkPoint);
            }

            if (freeWorkWithoutOccupied.Count > 0)
            {
                Transform nearestPoint = null;
                if (freeWorkWithoutOccupied.Count > 0)
                {
                    // Example: free points 4 and 2 units from the character; the second wins and
                    // is reserved for it.
                    float minDist = Mathf.Infinity;
                    foreach (Transform value in freeWorkWithoutOccupied)
                    {
                        float dist = Vector3.Distance(character.transform.position, value.position);
                        if (dist < minDist)
                        {
                            minDist = dist;
                            nearestPoint = value;
                        }
                    }
                }
                else
                {
                    nearestPoint = transform;
                }
                _occupingWorkWaypoints.Add(character, nearestPoint);
                return nearestPoint.position;
            }

            // All waypoints are taken, so characters share the first one and nothing is recorded.
            return workWaypoints[0].transform.position;
        }

        return transform.position;
    }

    /// <summary>
    /// Read-only variant that reserves nothing and discards isFree.
    /// </summary>
    public override Vector3 GetWorkPointPos()
    {
        bool isFree = false;
        return GetWorkPointPos(out isFree);
    }

    /// <summary>
    /// Picks a random waypoint not held by an arrived worker; points reserved by walking characters
    /// still count as free here. isFree is false when every waypoint is occupied (a random one is
    /// returned anyway) or when there are none (the building position is returned).
    /// </summary>
    public Vector3 GetWorkPointPos(out bool isFree)
    {
        if (workWaypoints != null && workWaypoints.Count > 0)
        {
            List<Transform> freeWorkWithoutOccupied = new List<Transform>(workWaypoints);

            foreach (var occupiedWorkPoint in _occupiedWorkWaypoints.Values)
            {
                freeWorkWithoutOccupied.Remove(occupiedWorkPoint);
            }

            Transform workPoint = transform;
            if (freeWorkWithoutOccupied.Count > 0)
            {
                isFree = true;
                workPoint = freeWorkWithoutOccupied.Count > 0
                    ? freeWorkWithoutOccupied[UnityEngine.Random.Range(0, freeWorkWithoutOccupied.Count)]
                    : transform;
                return workPoint.position;
            }
            else
            {
                isFree = false;
                workPoint = workWaypoints[UnityEngine.Random.Range(0, workWaypoints.Count)];
                return workPoint.position;
            }
        }

        isFree = false;
        return transform.position;
    }

    protected virtual void OnGUI()
    {
        GUI.depth = 100;

        if (_levelingUp > 0)
        {
            Rect rect = GameObjectToScreenPoint.GetRectangle(gameObject, 0);
            rect.height = 20;
            // With height 20 this shift is zero, so the bar sits at the top of the building's
            // screen rectangle.
            rect.y -= rect.height - 20;

            // Percent done: for a 20-second level-up with 5 seconds left, 100 - 25 = 75.
            PopupGUI.DrawProgressBar(rect,
                100 - (int)(_levelingUp / ((levelUpTime.Count > BuildingLevel) ? levelUpTime[BuildingLevel] : 5) * 100), 0, 100)();
        }
    }

    //UNITY RELATED
    protected virtual void Start()
    {
        // The work sound source is added only when a clip is set; min and max distance are both
        // 10000.
        if (audioClip != null)
        {
            _audio = gameObject.AddComponent<AudioSource>();
            gameObject.AddComponent<Sounds>();
            _audio.clip = audioClip;
            _audio.dopplerLevel = 0f;
            _audio.volume = GameSettings.Instance.sSounds;
            _audio.loop = false;
            _audio.playOnAwake = false;
            _audio.maxDistance = 10000;
            _audio.minDistance = 10000;
        }

        // Registers once in the global building list; Destroy removes it again.
        if (!SystemVars.Instance.BuildingList.Contains(this))
        {
            SystemVars.Instance.BuildingList.Add(this);
        }

        _lightPulsing = GetComponent<LightPulsing>();

        // Both lists are created here, so WorkerArrived, Update and magic casts depend on Start
        // having run.
        magicList = new List<AMagic>();
        WorkersList = new List<BaseCharacter>();

        foreach (ParticleSystem particle in magicParticls)
        {
            particle.Stop();
        }

        // Null waypoints are removed in place; i-- re-checks the index that the next element
        // shifted into.
        for (int i = 0; i < workWaypoints.Count; i++)
        {
            Transform value = workWaypoints[i];
            if (value == null)
            {
                workWaypoints.RemoveAt(i);
                i--;
            }
        }

        // Waypoints are re-snapped to walkable nodes after every pathfinding scan and every switch
        // event.
        GameObjectsDictionaryLinks.Links.PathfindingSystem.ScanCompleteEvent += CheckWorkWaypoints;
        Utils.SwitchCompleteEvent += CheckWorkWaypoints;
        // Allows one worker per waypoint, with a floor of one.
        workersMaximum = Mathf.Max(1, workWaypoints.Count);
        _occupiedWorkWaypoints = new Dictionary<ICharacter, Transform>();
        _occupingWorkWaypoints = new Dictionary<ICharacter, Transform>();

        // Runs after the null cleanup and may create a waypoint when none remain; the limit is
        // already 1 in that case.
        CheckWorkWaypoints();

        // Cached so WorkerArrived can detect treasure and MouseOver can keep the work cursor off
        // houses, hotels and mana generators.
        _house = GetComponent<House>();
        _hotel = GetComponent<Hotel>();
        _managenerator = GetComponent<Managenerator>();
        _treasure = GetComponent<Treasure>();
    }

    public void Over()
    {
        MouseOver();
    }

    /// <summary>
    /// Drops the switch-event subscription on any destruction; Destroy also drops the scan-event
    /// subscription.
    /// </summary>
    void OnDestroy()
    {
        Utils.SwitchCompleteEvent -= CheckWorkWaypoints;
    }

    /// <summary>
    /// Removes the building from the global list and both event subscriptions, then destroys its
    /// GameObject.
    /// </summary>
    protected virtual void Destroy()
    {
        if (SystemVars.Instance.BuildingList.Contains(this))
        {
            SystemVars.Instance.BuildingList.Remove(this);
        }
        GameObjectsDictionaryLinks.Links.PathfindingSystem.ScanCompleteEvent -= CheckWorkWaypoints;
        Utils.SwitchCompleteEvent -= CheckWorkWaypoints;
        Destroy(gameObject);
    }

    /// <summary>
    /// Snaps every waypoint to the nearest walkable pathfinding node. If there are none, one is
    /// instantiated at the node nearest the building and parented to it.
    /// </summary>
    public void CheckWorkWaypoints()
    {
        AstarPath pathfinding = GameObjectsDictionaryLinks.Links.PathfindingSystem;

        //create a constraint (descriptive name haha)
        Pathfinding.NNConstraint nnConstraint = new Pathfinding.NNConstraint();
        // Only walkability is constrained: tags, area and distance are ignored, so the nearest
        // walkable node anywhere is used.
        nnConstraint.constrainWalkability = true;
        nnConstraint.walkable = true;
        nnConstraint.constrainTags = false;
        nnConstraint.constrainArea = false;
        nnConstraint.constrainDistance = false;


        if (workWaypoints.Count == 0)
        {
            Pathfinding.Node workWaypointPos = pathfinding.GetNearest(transform.position, nnConstraint).node;

            GameObject go = (GameObject)Instantiate(GameObjectsDictionaryLinks.Links.WorkWaypoint,
                (Vector3)workWaypointPos.position, Quaternion.identity);
            go.transform.parent = transform;
            workWaypoints.Add(go.transform);
        }

        if (pathfinding != null)
        {
            // An exception while snapping is logged with the building name instead of propagating,
            // and later waypoints stay where they were.
            try
            {
                foreach (Transform workPoint in workWaypoints)
                {
                    if (workPoint!=null)
                    {
                        Pathfinding.Node workWaypointPos = pathfinding.GetNearest(workPoint.transform.position, nnConstraint).node;
                        workPoint.position = (Vector3)workWaypointPos.position;
                    }
                }
            }
            catch
            {
                Debug.LogError(Name + " Error");
            }
        }
    }

    /// <summary>
    /// Each frame, this advances magic effects and progresses work while workers are present. It
    /// fires WorkingTimeElapsed when a cycle completes and frees a waypoint whose holder has moved
    /// away.
    /// </summary>
    protected virtual void Update()
    {
        if (build)
        {
            workingTimeLapsed = WorkingTime + 1;
        }

        // Iterates a copy so a magic's Update can change magicList without breaking the loop.
        List<AMagic> magicListCopy = new List<AMagic>(magicList);

        foreach (AMagic magic in magicListCopy)
        {
            magic.Update();
        }

        if (WorkersList.Count > 0)
        {
            // Example: 3 workers give 1 + (int)1.5 = 2, plus 2 for each happy worker; the speed is
            // then capped at 3 below.
            _workingTimeMultiplyer = 1 + (int) (WorkersList.Count*0.5f);
            foreach (BaseCharacter ch in WorkersList)
            {
                if (ch.happiness.isHappy)
                {
                    _workingTimeMultiplyer += 2;
                }
            }

            // Work runs at most three times real time, then is scaled by magicWorkSpeedUp.
            workingTimeLapsed += Time.deltaTime *Mathf.Min(3, _workingTimeMultiplyer)*magicWorkSpeedUp;
            if (workingTimeLapsed >= WorkingTime)
            {
                // A random current worker receives the finished cycle.
                BaseCharacter baseChar = WorkersList[UnityEngine.Random.Range(0, WorkersList.Count)];
                WorkingTimeElapsed(baseChar);
                workingTimeLapsed = 0f;
            }

            if (_audio != null && !_audio.isPlaying)
            {
                _audio.Play();
            }
        }
        else
        {
            // Without workers progress does not grow, so this only fires with null when
            // workingTimeLapsed is already at WorkingTime, for example through build.
            if (workingTimeLapsed >= WorkingTime)
            {
                WorkingTimeElapsed(null);
                workingTimeLapsed = 0f;
            }

            if (_audio != null)
            {
                _audio.Stop();
            }
        }


        WorkersCount = WorkersList.Count;


        // The AStarAI of the first character checked supplies the distance threshold for all of
        // them.
        AStarAI ai = null;
        foreach (ICharacter character in _occupiedWorkWaypoints.Keys)
        {
            Transform waypoint = transform;
            _occupiedWorkWaypoints.TryGetValue(character, out waypoint);
            if (ai == null)
            {
                ai = character.GetComponent<AStarAI>();
            }
            // A character farther than nextWaypointDistance from its occupied point loses it. The
            // break follows because removing an entry invalidates the Keys enumeration, so at most
            // one entry is freed per frame.
            if (waypoint != this.transform && ai != null &&
                Vector3.Distance(character.transform.position, waypoint.position) > ai.nextWaypointDistance)
            {
                _occupiedWorkWaypoints.Remove(character);
                Debug.LogWarning("character hasn't unsubscribed from " + Name);
                break;
            }
        }
    }

    protected virtual void MouseOver()
    {


        // The tooltip and cursor react only on these three layers.
        if (gameObject.layer == (int) GameVars.Layers.Default || 
            gameObject.layer == (int)GameVars.Layers.OverlayObjects || 
            gameObject.layer == (int)GameVars.Layers.MutualObjects)
        {
            // Once audioSourceMouse holds a source, the hover sound is not started again;
            // MouseExit does not clear it.
            if (audioClipMouse != null && audioSourceMouse == null)
            {
                audioSourceMouse = Audio.Play(audioClipMouse);
            }

            // The stars show the level; for example, level 3 appends three of them.
            TooltipGUI.tooltipString.buildings = LocalizationVars.Instance.localizationStrings.GetString("ids_building" + this.Name) + new string('★', this.BuildingLevel);
            if (this.Product.Amount > 0)
                TooltipGUI.tooltipString.product = new GUIContent(" x" + this.Product.Amount, GameVars.Instance.products.getTexture(this.Product.Type));

            SystemVars.Instance.cursorActive = true;

            // God-hand mode leaves the cursor type unchanged.
            if (GameVars.Instance.isGodHand)
            {
                return;
            }
            if (this._house == null && this._hotel == null && this._managenerator == null)
                SystemVars.Instance.cursorType = Cursor.CursorType.Work;
        }
    }

    public void CursorExit()
    {
        MouseExit();
    }

    AudioSource audioSourceMouse;
    private void MouseExit()
    {


        TooltipGUI.tooltipString.buildings = string.Empty;
        TooltipGUI.tooltipString.product = null;
        SystemVars.Instance.cursorActive = false;

        if (GameVars.Instance.isGodHand)
        {
            return;
        }
        SystemVars.Instance.cursorType = Cursor.CursorType.Normal;
    }

    /// <summary>
    /// While a dragged character is held, zero is stored, so a later MouseUp counts as a click only
    /// if the mouse is within 10 pixels of the screen origin.
    /// </summary>
    public void MouseDown()
    {
        if (DragCharacter.isHoldingCharacter)
        {
            _mouseDown = Vector3.zero;
        }
        else
        {
            _mouseDown = Input.mousePosition;
        }
    }

    /// <summary>
    /// A press and release within 10 pixels on each axis counts as a click. In god-hand mode it
    /// casts the selected magic on this building; otherwise it calls MouseClick.
    /// </summary>
    public void MouseUp()
    {
        Vector3 pos = _mouseDown - Input.mousePosition;
        if (Mathf.Abs(pos.x) < 10 && Mathf.Abs(pos.y) < 10 && Mathf.Abs(pos.z) < 10)
        {
            if (GameVars.Instance.isGodHand)
                GameVars.Instance.selectedMagic.Cast(this);
            else
                MouseClick();
        }
    }

    /// <summary>
    /// Click hook with no action by default.
    /// </summary>
    protected virtual void MouseClick() { }
}
