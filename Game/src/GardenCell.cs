/*
 * Runs one plot of a Farm; it is a child of the farm's transform and takes one worker at a time.
 * WorkerArrived accepts only the worker whose TargetDic entry points here and sends any other
 * worker to its own assignment or back to the farm. When work time elapses, the worker gets its
 * next job from the farm stage: a grown harvest goes to the warehouse, and in the empty stage the
 * worker takes another free cell. The cell then reports to Farm.ChangeTexture. Farm reads and
 * writes the public flags here.
 */
using System.Collections.Generic;
using UnityEngine;

public class GardenCell : BaseBuilding
{
    public int num;
    public bool finished;
    public BaseCharacter chr;
    /// <summary>
    /// True while no worker holds this cell; FindTarget clears it and GardenCellReset and
    /// ChangeTexture set it again.
    /// </summary>
    public bool empty = true;
  
    public Farm farm;
    public bool WorkerArriv;
    public GameObject textureGo;
    private string temp;
    public int productIndex;

    /// <summary>
    /// Moves to the next product, wrapping to 0 past the end of the list or past the farm's
    /// BuildingLevel. Example: with three products at level 1, the index goes 0, 1, 0.
    /// </summary>
    public void SwitchProduct()
    {
        productIndex++;

        if (productIndex >= farm.availableProducts.Count || productIndex > farm.BuildingLevel)
        {
            productIndex = 0;
        }

        Product = farm.availableProducts[productIndex];
    }

    protected override void Start()
    {
        // base.Start sees an empty waypoint list, and the saved waypoints are put back afterwards.
        List<Transform> savedWaypoints = new List<Transform>(workWaypoints);
        workWaypoints = new List<Transform>();

        base.Start();

        workWaypoints = new List<Transform>(savedWaypoints);
        savedWaypoints = new List<Transform>();

        // Each cell has its own worker list with room for one worker, separate from the farm's
        // list.
        WorkersList = new List<BaseCharacter>();

        workersMaximum = 1;

        // Needs a Farm component on the direct parent; the methods below use it without a null
        // check.
        farm = transform.parent.GetComponent<Farm>();

        // Farm.Awake fills GardenCellDic before Start runs for objects loaded together, so this
        // tells active cells from locked ones. Locked cells go to layer 11 and get no product.
        if (farm.GardenCellDic.ContainsKey(this))
        {
            gameObject.ChangeLayer((int)GameVars.Layers.MutualObjects);
            Product = farm.availableProducts[productIndex];
        }
        else
        {
            gameObject.ChangeLayer(11);
        }
    }

    public override bool WorkerArrived(BaseCharacter character)
    {
        // A worker assigned to another cell is sent there. A worker with no assignment at all is
        // sent back to the farm. Only the assigned worker falls through to join.
        if (farm.TargetDic.ContainsKey(character))
        {
            if (farm.TargetDic[character] != gameObject)
            {
                character.SetStateList(new List<ICharacter.BehaviourState>
                                           {                                               
                                               new ICharacter.BehaviourState(typeof (Work), farm.TargetDic[character])
                                           });
                return true;
            }
        }
        else
        {
            character.SetStateList(new List<ICharacter.BehaviourState>
                                       {                                               
                                           new ICharacter.BehaviourState(typeof (Work), farm.gameObject)
                                       });
            return true;
        }



        base.WorkerArrived(character);

        // Uses the farm's current stage animation, which ChangeTexture changes when a stage is
        // completed.
        character.CrossfadeAnimation(farm.workAnimation);
        chr = character;
        WorkerArriv = true;

        return true;
    }

    /// <summary>
    /// Runs when this cell's work time has elapsed for a worker. The grown and empty branches
    /// depend on the shared farm stage at that moment. The final ChangeTexture call may itself
    /// advance that stage.
    /// </summary>
    protected override void WorkingTimeElapsed(BaseCharacter bchar)
    {
        if (bchar != null)
        {
            WorkerArriv = false;
            bchar.NextState();
            GameObject warehouse = CalcDistance.LeastPathToWareHouse(bchar);

            if (farm.state == Farm.States.grown)
            {
                // The harvest product is handed to the worker to carry to the nearest warehouse
                // found by path length.
                bchar.Product = Product;
                bchar.SetStateList(new List<ICharacter.BehaviourState>
                                       {                                               
                                           new ICharacter.BehaviourState(typeof (Work), warehouse),
                                           new ICharacter.BehaviourState(typeof (Work), farm.gameObject)
                                       });
                farm.WorkedLeaved(bchar);
            }


            if (farm.state == Farm.States.empty)
            {
                // Skipped when the worker is already headed to the warehouse.
                if (bchar.CurrentState.Target != warehouse)
                {
                    farm.target = farm.FindTarget();

                    if (farm.TargetDic.ContainsKey(bchar))
                    {
                        farm.TargetDic.Remove(bchar);
                    }
                    // Can record null when no cell is free, so a later arrival here treats the
                    // worker as assigned elsewhere.
                    farm.TargetDic.Add(bchar, farm.target);

                    if (farm.target != null)
                    {
                        bchar.InsertStateList(new List<ICharacter.BehaviourState>
                                                  {                                                      
                                                      new ICharacter.BehaviourState(typeof (Work), farm.target)
                                                  });
                    }

                    bool noTarget = true;
                    if (farm.target != null)
                    {
                        noTarget = false;
                    }
                    if (noTarget)
                    {
                        // The farm's x and y with the worker's own z, so the walk keeps the worker
                        // on its depth plane.
                        Vector3 walkPoint = new Vector3(farm.gameObject.transform.position.x, farm.gameObject.transform.position.y, bchar.transform.position.z);
                        bchar.SetStateList(new List<ICharacter.BehaviourState>
                                               {                                                   
                                                   new ICharacter.BehaviourState(typeof (Walk), null, walkPoint),
                                                   new ICharacter.BehaviourState(typeof (Work), farm.gameObject)
                                               });
                    }

                }
            }

            WorkedLeaved(bchar);
            // Must come last: it marks this cell finished and may advance the farm stage and free
            // every cell.
            farm.ChangeTexture(this);
        }
    }

    /// <summary>
    /// Frees the cell and sends the worker back to the farm, but only while workingTimeLapsed has
    /// not passed WorkingTime. Dictionary.Remove on a missing key returns false and does not throw.
    /// </summary>
    public override void WorkedLeaved(BaseCharacter character)
    {
        base.WorkedLeaved(character);
        if (workingTimeLapsed <= WorkingTime)
        {
            farm.GardenCellReset(this);
            farm.WorkedLeaved(character);
            farm.TargetDic.Remove(character);

            character.StateBehaviours = new List<ICharacter.BehaviourState>
                                            {                                                
                                                new ICharacter.BehaviourState(typeof (Work), farm.gameObject)
                                            };
        }
    }

    protected override void OnGUI()
    {
    }

    protected override void MouseClick()
    {
    }

    public override void SendCharacterToBase(BaseCharacter character, GameObject _base)
    {
    }

    protected override void MouseOver()
    {
        // Locked cells on layer 11 match none of these layers, so they show no tooltip.
        if (gameObject.layer == (int)GameVars.Layers.OverlayObjects || gameObject.layer == (int)GameVars.Layers.MutualObjects || gameObject.layer == (int)GameVars.Layers.Default)
        {

            TooltipGUI.tooltipString.buildings = LocalizationVars.Instance.localizationStrings.GetString("ids_buildingt0");
            if (Product.Amount > 0)
            {
                TooltipGUI.tooltipString.product = new GUIContent(" x" + Product.Amount, GameVars.Instance.products.getTexture(Product.Type));
            }


            SystemVars.Instance.cursorActive = true;

            // In god-hand mode, the cursor is turned on but its type is left unchanged.
            if (GameVars.Instance.isGodHand)
            {
                return;
            }

            SystemVars.Instance.cursorType = Cursor.CursorType.Work;
        }

    }


}
