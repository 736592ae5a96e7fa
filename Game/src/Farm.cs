/*
 * Runs a farm whose garden cells are grouped by building level and all move together through one
 * shared growing cycle. Awake builds a texture lookup by product type and registers the cells of
 * every group up to BuildingLevel in GardenCellDic. Cells in higher groups are moved to layer 11,
 * and BuildingLevelUp registers them later. WorkerArrived and Update hand each worker a free cell,
 * found by FindTarget, and record it in TargetDic. When a cell's work time ends, it calls
 * ChangeTexture. Once every registered cell has reported, the farm state advances one step and all
 * cells become free again.
 */
using System.Collections.Generic;
using UnityEngine;

public class Farm : BaseBuilding
{
    /// <summary>
    /// Start and BuildingLevelUp read entry 0, so this list needs at least one product;
    /// GardenCell.SwitchProduct cycles through the rest.
    /// </summary>
    public List<Products.ProductItem> availableProducts;

    public GameObject target;
    public float timer;
    [System.Serializable]
    public class gardenCells
    {
        public List<GameObject> cell;
    }

    [System.Serializable]
    public class CellTexture {
        public List<Texture> Textures;
        public Products.ProductTypes key;
    }
    /// <summary>
    /// Serialized source for gardenCellTextures; Awake copies it with Dictionary.Add, so two
    /// entries with the same key make Awake throw.
    /// </summary>
    public List<CellTexture> _gardenCellTextures;
    public Dictionary<Products.ProductTypes, List<Texture>> gardenCellTextures;
    /// <summary>
    /// The index of a group is the lowest BuildingLevel at which its cells become active, checked
    /// as i &lt;= BuildingLevel.
    /// </summary>
    public List<Farm.gardenCells> GardenCellList;
    public List<GardenCell> allGardenCell;

    /// <summary>
    /// ChangeTexture indexes this list with textureIndex (0 to 3), so it needs four entries.
    /// </summary>
    public List<CharacterVars.Animations> Animations = new List<CharacterVars.Animations>() { CharacterVars.Animations.hoe, CharacterVars.Animations.water, CharacterVars.Animations.hoe, CharacterVars.Animations.gather };

    /// <summary>
    /// Holds the active cells; each value forwards its empty and finished flags to the GardenCell
    /// itself.
    /// </summary>
    public Dictionary<GardenCell, GardenCellStruct> GardenCellDic = new Dictionary<GardenCell, GardenCellStruct>();
    /// <summary>
    /// Maps each worker to the cell it was given, which can be null when no cell was free;
    /// GardenCell.WorkerArrived compares against this entry.
    /// </summary>
    public Dictionary<BaseCharacter, GameObject> TargetDic = new Dictionary<BaseCharacter, GameObject>();
    bool newChar=true;


    public enum States
    {
        empty,
        plant,
        water,
        grown
    }

    /// <summary>
    /// One stage shared by all cells, so no cell can move ahead of the others.
    /// </summary>
    public States state;
    public bool _open;
    public List<string> gardenCellsInfo; 

    

    void Awake()
    {
        gardenCellTextures = new Dictionary<Products.ProductTypes, List<Texture>>();

        foreach (Farm.CellTexture item in _gardenCellTextures)
        {
            gardenCellTextures.Add(item.key, item.Textures);
        }

        GardenCellDic = new Dictionary<GardenCell, GardenCellStruct>();
        // With BuildingLevel 1, the cells of groups 0 and 1 are registered and the cells of group
        // 2 go to layer 11.
        for (int i = 0; i < GardenCellList.Count; i++)
        {

            Farm.gardenCells gameObjectList = GardenCellList[i];

            foreach (GameObject go in gameObjectList.cell )
            {
                if (i <= BuildingLevel)
                {
                    GardenCell gardenCell = go.GetComponent<GardenCell>();
                    gardenCell.WorkingTime = WorkingTime;
                    // A cell listed in more than one group is registered only once.
                    if (!GardenCellDic.ContainsKey(gardenCell))
                    {
                        GardenCellDic.Add(gardenCell, new GardenCellStruct(go));
                    }
                }
                else
                {
                    go.ChangeLayer(11);
                }
        
            }
            
             
        }

    }

    protected override void Start()
    {
        // The value held before base.Start is restored after it, whatever base.Start sets.
        int savedWorkersMaximum = workersMaximum;

        GameObjectsDictionaryLinks.Links.PathfindingSystem.ScanWithGUI();
        base.Start();
 
        workersMaximum = savedWorkersMaximum;
        timer = WorkingTime;
        Product = availableProducts[0];
        target = gameObject;
        workAnimation = Animations[0];
        gameObject.layer = 9;
        SystemVars.Instance.farmList.Add(this);


        
    }

    /// <summary>
    /// Activates cells in groups newly reached by BuildingLevel and gives each newly registered
    /// cell the first product. It then pushes the current WorkingTime to every registered cell,
    /// including older ones.
    /// </summary>
    protected override void BuildingLevelUp()
    {
        for (int i = 0; i < GardenCellList.Count; i++)
        {
            Farm.gardenCells gameObjectList = GardenCellList[i];
            foreach (GameObject go in gameObjectList.cell)
            {
                if (i <= BuildingLevel)
                {
                    go.ChangeLayer((int)GameVars.Layers.MutualObjects);
                    GardenCell gardenCell = go.GetComponent<GardenCell>();
                    gardenCell.WorkingTime = WorkingTime;

                    if (!GardenCellDic.ContainsKey(gardenCell))
                    {
                        GardenCellDic.Add(gardenCell, new GardenCellStruct(go));
                        
                        gardenCell.Product = availableProducts[0];
                    }
                }
            }
        }

        foreach (GardenCell item in GardenCellDic.Keys)
        {
            item.WorkingTime = WorkingTime;
        }
    }


    public override bool WorkerArrived(BaseCharacter character)
    {
        base.WorkerArrived(character);

        // A worker already in WorkersList skips the capacity check, so repeat calls from Update
        // never reject it.
        if (!WorkersList.Contains(character))
        {
            if (WorkersList.Count >= workersMaximum)
            {
                // A rejected worker's state list is cleared and false is returned.
                character.SetStateList(new List<ICharacter.BehaviourState>());
                return false;
            }
        }

        // FindTarget marks the cell it returns as taken, so each call claims a different cell
        // until they are freed.
        target = FindTarget();

        // Dictionary.Add throws on an existing key, so an old assignment is removed first.
        if (TargetDic.ContainsKey(character))
        {
            TargetDic.Remove(character);
        }
        TargetDic.Add(character, target);

        if (target != null)
        {
            character.SetStateList(new List<ICharacter.BehaviourState>
                                       {                                           
                                           new ICharacter.BehaviourState(typeof (Work), target),
                                           new ICharacter.BehaviourState(typeof (Walk), null, target.GetComponent<GardenCell>().GetAndAssignWorkPoint(character)),
                                           new ICharacter.BehaviourState(typeof (Work), gameObject)
                                       });
        }
        else
        {
            // With no free cell, the worker only plays the wait animation; Update calls
            // WorkerArrived for it again later.
            character.CrossfadeAnimation(waitAnimation);
        }

        return true;
    }

    /// <summary>
    /// Runs its checks once every WorkingTime seconds, not every frame. It loops over a copy of
    /// WorkersList so that workers can be added or removed during the loop.
    /// </summary>
    protected override void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            List<BaseCharacter> charlist = new List<BaseCharacter>(WorkersList);

            foreach (BaseCharacter c in charlist)
            {
                // A worker counts as stray if it is idle, or if it is working at something other
                // than the farm and that target is not any cell in allGardenCell.
                if (!c.IsBusy || (c.CurrentState.BehavioutType == typeof (Work) && c.CurrentState.Target != gameObject))
                {
                    bool notAtGardenCell = true;
                    foreach (GardenCell g in allGardenCell)
                    {
                        if (c.CurrentState.Target == g.gameObject)
                        {
                            notAtGardenCell = false;
                        }
                    }
                    if (notAtGardenCell)
                    {
                        WorkedLeaved(c);
                    }
                   
                }
                else if (c.CurrentState.BehavioutType == typeof (Work))
                {
                    if (c.CurrentState.Target == gameObject)
                    {
                        WorkerArrived(c);
                    }

                }
            }

            timer = WorkingTime;
        }
    }

    /// <summary>
    /// Returns the first empty cell in dictionary order and clears its empty flag, so two workers
    /// are never given the same cell. Returns null when every cell is taken.
    /// </summary>
    public GameObject FindTarget()
    {
        
        foreach (GardenCellStruct item in GardenCellDic.Values)
        {
            if (item.empty)
            {
                item.empty = false;
                Debug.Log(item + " is empty now");
                return item.go;
            }
        }

        return null;
    }

    protected override void MouseClick()
    {
        BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Farm);
    }

    public override void SendCharacterToBase(BaseCharacter character, GameObject _base)
    {

    }

    protected override void WorkingTimeElapsed(BaseCharacter bchar)
    {

    }

    /// <summary>
    /// Called by a cell when its work time has elapsed. The current stage picks a texture index:
    /// empty gives 1, plant 2, water 3 and grown 0. The texture list for the cell's product type
    /// needs at least four textures.
    /// </summary>
    public void ChangeTexture(GardenCell bed)
    {
        int textureIndex = 0;

        if (state == States.empty)
        {
            textureIndex = 1;
        }
        if (state == States.plant)
        {
            textureIndex = 2;
        }
        if (state == States.water)
        {
            textureIndex = 3;
        }
        if (state == States.grown)
        {
            textureIndex = 0;
        }

        // Example: in the water stage, a cell growing Food gets the fourth Food texture, and num
        // becomes 3.
        if (gardenCellTextures.ContainsKey(bed.Product.Type))
        {
            Texture textureToSet = gardenCellTextures[bed.Product.Type][textureIndex];
            bed.textureGo.renderer.material.mainTexture = textureToSet;
            bed.num = textureIndex;
        }
        else
        {
            // A product type with no texture list is logged; the cell still counts as finished
            // below.
            Debug.LogError(bed.Product.Type);
        }

        if (GardenCellDic.ContainsKey(bed))
        {
            GardenCellDic[bed].finished = true;
        }

        // The stage stays put until every registered cell has reported finished.
        foreach (GardenCellStruct item in GardenCellDic.Values)
        {
            if(!item.finished)
            {
                return;
            }
        }

        // Stepping past grown wraps back to empty, which closes the cycle.
        if (state != States.grown)
        {
            state++;
        }
        else
        {
            state = States.empty;
        }

        // All cells are freed together, so FindTarget can hand them all out again for the next
        // stage.
        foreach (GardenCellStruct item in GardenCellDic.Values)
        {
            item.finished = false;
            item.empty = true;
        }

        // Uses the index of the stage just completed. For example, finishing plant (index 2)
        // switches to the water stage with Animations[2].
        workAnimation = Animations[textureIndex];
    }

    /// <summary>
    /// Clears the worker and both flags, so FindTarget can hand this cell out again.
    /// </summary>
    public void GardenCellReset(GardenCell bed)
    {
        bed.chr = null;
        bed.finished = false;
        bed.empty = true;
    }
}

/// <summary>
/// Holds only the GameObject. Its empty and finished properties look up the GardenCell component on
/// every access, so the flags live on the cell itself and writes through either path change the
/// same values.
/// </summary>
[System.Serializable]
public class GardenCellStruct
{
    [HideInInspector]
    public bool empty { get { return gardenCell.empty; } set { gardenCell.empty = value; } }
    [HideInInspector]
    public bool finished { get { return gardenCell.finished; } set { gardenCell.finished = value; } }

    public GameObject go;

    public GardenCell gardenCell { get { return go.GetComponent<GardenCell>(); } }

    public GardenCellStruct(GameObject _go)
    {
        go = _go;
    }

}
