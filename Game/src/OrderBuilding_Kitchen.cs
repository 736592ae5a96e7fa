/*
 * Runs a kitchen as a queue of recipe orders. A click opens the kitchen menu, where adding an
 * order pays its neededProducts and appends it to _recipeItems, while removing one refunds it.
 * StartCook copies the head recipe's output, cost and time into Product, CostProducts and
 * WorkingTime. Workers are only accepted once _started is set, and WorkingTimeElapsed delivers the
 * head recipe, pops it and either loads the next one or releases all workers. _payed and _started
 * together decide which animation workers play and what is drawn above the building.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OrderBuilding_Kitchen : BaseBuilding
{
    public List<Products.ProductItem> CostProducts;
    public List<Texture> kitchenFarmTexture;

    private BuildingsGUI _buildingsGUI;

    /// <summary>
    /// Holds the two tabs of the order menu, farm and kitchen, with the kitchen tab marked active.
    /// </summary>
    private List<BuildingsGUI.OrderTopClass> _orderTop;
    private List<BuildingsGUI.OrderInputClass> _orders;
    private List<Recipes.RecipeItem> _recipeOrders;

    /// <summary>
    /// Kept between frames: it is passed into DrawOrderGUIKitchen and replaced by that call's
    /// result every GUI pass.
    /// </summary>
    private BuildingsGUI.OrderOutputClass _order = new BuildingsGUI.OrderOutputClass();
    /// <summary>
    /// The order queue. Index 0 is the recipe being cooked, and the other entries wait behind it.
    /// </summary>
    public List<Recipes.RecipeItem> _recipeItems = new List<Recipes.RecipeItem>();

    /// <summary>
    /// _started turns on with the first added order and off once the queue empties. _payed is set
    /// when an order is added and cleared when the last one is removed, and it gates base.Update.
    /// </summary>
    public bool _payed;
    public bool _started;
    private Vector2 _scroll;

    protected override void Start()
    {
        _buildingsGUI = (FindObjectOfType(typeof(InGameGUI)) as InGameGUI).buildingsGUI;

        base.Start();
        InGameGUI.activeObjects[5] = true;
        workersMaximum = 1;


        _orderTop = new List<BuildingsGUI.OrderTopClass>()
        {
            new BuildingsGUI.OrderTopClass(){enabled = true,menuItem = BuildingsGUI.OpenMenuItems.Farm, name = LocalizationVars.Instance.localizationStrings.GetString("ids_farm"),texture = kitchenFarmTexture[0]},
            new BuildingsGUI.OrderTopClass(){active= true,enabled = true,menuItem = BuildingsGUI.OpenMenuItems.Kitchen, name = LocalizationVars.Instance.localizationStrings.GetString("ids_kitchen"),texture = kitchenFarmTexture[1]},
        };

        // BuildingLevelUp runs once here to build the order list for the starting level, with
        // Audio.On cleared only around that call.
        Audio.On = false;
        BuildingLevelUp();
        Audio.On = true;
    }

    public override bool WorkerArrived(BaseCharacter character)
    {
        if (_started)
        {
            return base.WorkerArrived(character);
        }
        // Before any order has started, an arriving worker gets an empty state list and is
        // refused.
        character.SetStateList(new List<ICharacter.BehaviourState>());
        return false;
    }

    protected override void BuildingLevelUp()
    {
        base.BuildingLevelUp();

        // Both lists are rebuilt from scratch and filled in step, so a menu index into _orders
        // picks the same recipe from _recipeOrders. For example, a recipe with neededLvl 2 is left
        // out at level 1.
        _orders = new List<BuildingsGUI.OrderInputClass>();
        _recipeOrders = new List<Recipes.RecipeItem>();

        foreach (Recipes.RecipeItem item in GameObjectsDictionaryLinks.Links.recipes)
        {
            if (!item.show)
                continue;

            if (item.neededLvl > BuildingLevel)
                continue;

            _orders.Add(item.GetOrder());
            _recipeOrders.Add(item);
        }
    }

    protected override void Update()
    {
        // base.Update only runs while paid; otherwise workers just play the wait animation.
        if (_payed)
        {
            foreach (BaseCharacter worker in WorkersList)
            {
                worker.CrossfadeAnimation(workAnimation);
            }
            base.Update();
        }
        else
        {
            foreach (BaseCharacter worker in WorkersList)
            {
                worker.CrossfadeAnimation(waitAnimation);
            }
        }

        // Reached after the last order was removed in the menu (_payed cleared, _started still
        // set). The workers are released once the queue is confirmed empty.
        if (!_payed && _started)
        {
            // Skips the release while CostProducts is empty or holds any amount of zero or less.
            if (CostProducts.Count <= 0 || CostProducts.Any(costProduct => costProduct.Amount <= 0))
                return;

            if (_recipeItems.Count <= 0)
            {
                _started = false;
                // Iterates over a copy, so the loop is unaffected if WorkedLeaved changes
                // WorkersList.
                var workerList = new List<BaseCharacter>(WorkersList);
                foreach (BaseCharacter baseCharacter in workerList)
                {
                    WorkedLeaved(baseCharacter);
                    baseCharacter.SetStateList(new List<ICharacter.BehaviourState>());
                }
            }
        }
    }

    protected override void OnGUI()
    {
        if (!BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Kitchen))
        {
            base.OnGUI();

            if (WorkersList.Count > 0)
            {
                Rect rect = GameObjectToScreenPoint.GetRectangle(gameObject,0);
                rect.height = 20;
                rect.y -= rect.height;
                // Shows cooking progress of the head recipe as a percentage of WorkingTime.
                PopupGUI.DrawProgressBar(rect, (int)(workingTimeLapsed/WorkingTime * 100), 0, 100)();
            }
            else if (_started) 
            {
                Rect rect = GameObjectToScreenPoint.GetRectangle(gameObject, 0);
                Rect sizePadding = GameObjectsDictionaryLinks.Links.buildingMark.sizeAndPadding;

                Rect toRect = new Rect(rect.x + rect.width / 2 - sizePadding.width / 2 + sizePadding.x, rect.y - sizePadding.height + sizePadding.y, sizePadding.width, sizePadding.height);
                GUI.DrawTexture(toRect, GameObjectsDictionaryLinks.Links.buildingMark.marktexture, ScaleMode.ScaleToFit);
            }
        }
        else
        {
            var textures = new List<Texture>();
            foreach (var recipeItem in _recipeItems)
                textures.Add(recipeItem.GetTexture());

            // The textures of the queued recipes are passed in order. When addItem is set,
            // _order.index points into _orders/_recipeOrders; on removal, it points into
            // _recipeItems.
            _order = _buildingsGUI.DrawOrderGUIKitchen(_order, _orderTop, _orders, textures, BuildingLevel, workingTimeLapsed / WorkingTime);

            if (_order.clicked)
            {
                if (_order.addItem)
                {
                    // Payment comes first; the recipe is queued only if RemoveProducts reports
                    // success.
                    if (GameVars.Instance.products.RemoveProducts(_recipeOrders[_order.index].neededProducts))
                    {
                        _recipeItems.Add(_recipeOrders[_order.index]);

                        _started = true;
                        _payed = true;
                        StartCook();
                    }
                    else
                    {
                        MessageSystem.AddMessage(Name, _recipeOrders[_order.index].neededProducts);
                    }
                }
                else
                {
                    // Removing a queued order refunds its neededProducts in full.
                    GameVars.Instance.products.AddProduct(_recipeItems[_order.index].neededProducts);
                    _recipeItems.RemoveAt(_order.index);

                    if (_recipeItems.Count == 0)
                    {
                        workingTimeLapsed = 0;
                        _payed = false;
                    }

                    // An index of 0 means the recipe in progress was removed, so its progress is
                    // dropped and StartCook loads the new head. StartCook does nothing if the
                    // queue is empty.
                    if (_order.index <= 0)
                    {
                        workingTimeLapsed = 0;
                        StartCook();
                    }
                }
            }

            
        }
        // Reset on every path so later GUI drawing is not left disabled.
        GUI.enabled = true;
    }

    private void StartCook()
    {
        // With an empty queue, the previous Product, CostProducts and WorkingTime stay as they
        // were.
        if (_recipeItems.Count > 0)
        {
            Recipes.RecipeItem recipe = _recipeItems[0];
            Product = recipe.outProducts;
            CostProducts = recipe.neededProducts;
            WorkingTime = recipe.time;
        }
    }

    protected override void MouseOver()
    {
        base.MouseOver();
        // Appends one star per level, e.g. level 3 gives three stars.
        TooltipGUI.tooltipString.buildings = LocalizationVars.Instance.localizationStrings.GetString("ids_building" + Name) + new string('★', BuildingLevel);

        if (_started && _payed)
        {
            TooltipGUI.tooltipString.buildings += string.Format("\n" + LocalizationVars.Instance.localizationStrings.GetString("ids_making"));
            TooltipGUI.tooltipString.product = new GUIContent(GameVars.Instance.products.getTexture(Product.Type));
        }
        else
            TooltipGUI.tooltipString.product = null;
    }

    protected override void WorkingTimeElapsed(BaseCharacter baseCharacter)
    {
        // Delivers the head recipe's output, which StartCook copied into Product.
        GameVars.Instance.products.AddProduct(Product);

        _payed = true;

        workingTimeLapsed = 0;
        _recipeItems.RemoveAt(0);
        // Once the queue is empty, cooking stops and every worker is released with an empty state
        // list.
        if (_recipeItems.Count <= 0)
        {
            _started = false;
            var workerList = new List<BaseCharacter>(WorkersList);
            foreach (BaseCharacter worker in workerList)
            {
                WorkedLeaved(worker);
                worker.SetStateList(new List<ICharacter.BehaviourState>());
            }
        }

        if (_recipeItems.Count > 0)
            StartCook();
    }

    public override void SendCharacterToBase(BaseCharacter character, GameObject _base)
    {
    }

    protected override void MouseClick()
    {
        BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Kitchen);
    }
}
