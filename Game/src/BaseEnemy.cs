/*
 * Drives an enemy through a fixed raid. Once spawned it adds itself to the shared enemy list,
 * walks to a random target point and takes the products listed in WalkthroughCost. It then walks
 * back to where it spawned, plays its death animation and destroys itself. AfterSpawn builds that
 * whole state list and has to run before MouseDown, which relies on the die states it creates.
 * Clicks count HP down, and reaching zero replaces the raid with the death sequence, which begins
 * with the subclass's BeforeDie hook.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public abstract class BaseEnemy : ICharacter
{
    public enum EnemyType {Pig, Knight, Unknown}

    public string Name;
    public int HP;
    public EnemyType enemyType;
    public List<Loot> Loot;
    public List<Products.ProductItem> WalkthroughCost;
    
    protected List<ICharacter.BehaviourState> _dieStates;

    protected Vector3 _spawnPos;
     
    protected List<Products.ProductItem> stolenProducts;

    public bool isProductsStolen = false;
    public GameObject particle;
    
    protected string _sWalkthrough = LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_enemyWalkthrough");
    protected string _sWalkthroughCost = string.Empty;

    public override void AfterSpawn()
    {        
        // The Contains check keeps a respawned enemy from being listed twice.
        if(!SystemVars.Instance.EnemiesList.Contains(this))
            SystemVars.Instance.EnemiesList.Add(this);
        _spawnPos = gameObject.transform.position;

        // Rebuilt on each spawn, and each item appends "-amount type". For example, 5 Wood and 2
        // Stone give "-5 Wood-2 Stone".
        _sWalkthroughCost = string.Empty;
        foreach (Products.ProductItem item in WalkthroughCost)
            _sWalkthroughCost += "-" + item.Amount + " " + item.Type;

        System.Action dieAction = () =>
        {
            SystemVars.Instance.EnemiesList.Remove(this);
            Destroy(gameObject);
        };

        _dieStates =
            new List<ICharacter.BehaviourState>(){
                new ICharacter.BehaviourState(typeof(CustomAnimation), null, "die"),
                new ICharacter.BehaviourState(typeof(CustomAction), null, dieAction)
            };

        List<Transform> targets = GameObjectsDictionaryLinks.Links.EnemiesVars.EnemiesTargetPos;
        List<ICharacter.BehaviourState> states = new List<ICharacter.BehaviourState>();        
        // Random.Range with int bounds excludes the upper bound, so any index of targets can be
        // picked. The list must not be empty.
        states.Add(new ICharacter.BehaviourState( typeof(Walk), null, targets[UnityEngine.Random.Range(0, targets.Count)].transform.position));
        states.Add(new ICharacter.BehaviourState(typeof(CustomAction), null,
            (System.Action)(() =>
            {
                Stealing();
                stolenProducts = new List<Products.ProductItem>();
                foreach (Products.ProductItem product in WalkthroughCost)
                {
                    // stolenProducts keeps each type with the amount TakeProduct returned, not the
                    // amount requested.
                    stolenProducts.Add(new Products.ProductItem(product.Type, GameVars.Instance.products.TakeProduct(product, transform.position)));
                }
                isProductsStolen = true;
            })
            )
        );
        states.Add(new ICharacter.BehaviourState(typeof(Walk), null, _spawnPos));
        states.AddRange(_dieStates);

        SetStateList(states);        
    }

    protected abstract void Stealing();
    protected abstract void BeforeDie();

    public void MouseDown()
    {
        HP--;
        // Only the click that brings HP to exactly zero starts the death. Later clicks push HP
        // below zero without repeating it.
        if (HP == 0)
        {
            MouseExit();
            Instantiate(particle, this.transform.position, particle.transform.rotation);
            Audio.Play(Audio.Type.strike);
            // BeforeDie goes to the front of _dieStates, so the subclass hook runs before the die
            // animation and removal.
            _dieStates.Insert(0, new ICharacter.BehaviourState(typeof(CustomAction), null, (System.Action)BeforeDie));
            SetStateList(_dieStates);
        }
    }

    public void MouseOver()
    {
        if (HP > 0)
        {
            SystemVars.Instance.cursorActive = true;
            SystemVars.Instance.cursorType = Cursor.CursorType.Attack;
        }
    }

    public void MouseExit()
    {
        SystemVars.Instance.cursorActive = false;
        if (GameVars.Instance.isGodHand)
        {
            SystemVars.Instance.cursorType = Cursor.CursorType.Magic;
            SystemVars.Instance.cursorActive = false;
        }
        else
            SystemVars.Instance.cursorType = Cursor.CursorType.Normal;
    }
}
