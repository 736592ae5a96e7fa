/*
 * Runs a souvenir shop where the player queues recipes from an order menu and workers produce them
 * one at a time. Adding a recipe removes its needed products from stock and appends it to
 * _recipeItems. StartCook then loads the head of that queue into _souvenir, _itemCount,
 * CostProducts and a 20-second WorkingTime. When the base building reports that the working time
 * has elapsed, the souvenirs are added to stock, the head is dropped, and either the next recipe
 * starts or the workers are released. Cancelling a queued recipe refunds its products. The
 * _started and _payed flags decide whether workers are accepted and whether the base update logic
 * runs.
 */
using System.Collections.Generic;
using System.Linq;
using ProductItem = Products.ProductItem;
using static Souvenir;
using UnityEngine;

public class OrderBuilding_SouvenirShop : BaseBuilding
{
    /// <summary>
    /// Set by StartCook from the head recipe's neededProducts. Update stops early when this list is
    /// empty or any amount is zero or below.
    /// </summary>
    public List<ProductItem> CostProducts;
    /// <summary>
    /// Index 0 is used for the workshop tab and index 1 for the souvenir tab, so at least two
    /// textures are needed.
    /// </summary>
    public List<Texture> workshopSouvenirTexture;
    BuildingsGUI _buildingsGUI;
    List<BuildingsGUI.OrderTopClass> _orderTop;
    List<BuildingsGUI.OrderInputClass> _orders;
    /// <summary>
    /// Kept parallel to _orders, so the index the menu reports for a clicked input item picks the
    /// matching recipe here.
    /// </summary>
    public List<SouvenirRecipt> _recipeOrders;
    BuildingsGUI.OrderOutputClass _order = new BuildingsGUI.OrderOutputClass();
    public SouvenirItem _souvenir;
    public int _itemCount;
    /// <summary>
    /// Paid recipes waiting to be made. Index 0 is the one currently in production.
    /// </summary>
    public List<SouvenirRecipt> _recipeItems = new List<SouvenirRecipt>();

    public bool _payed = false;
    public bool _started = false;

    protected override void Start()
    {
        _buildingsGUI = (FindObjectOfType(typeof(InGameGUI)) as InGameGUI).buildingsGUI;
        base.Start();
        // Sets slot 8 before the tab list reads it, so the souvenir tab is created enabled.
        InGameGUI.activeObjects[8] = true;
        workersMaximum = 1;
        _orderTop = new List<BuildingsGUI.OrderTopClass>
        {
            new BuildingsGUI.OrderTopClass
            {
                enabled = InGameGUI.activeObjects[3],
                menuItem = BuildingsGUI.OpenMenuItems.Workshop,
                name = LocalizationVars.Instance.localizationStrings.GetString("ids_workshop"),
                texture = workshopSouvenirTexture[0]
            },
            new BuildingsGUI.OrderTopClass
            {
                active = true,
                enabled = InGameGUI.activeObjects[8],
                menuItem = BuildingsGUI.OpenMenuItems.Souvenir,
                name = LocalizationVars.Instance.localizationStrings.GetString("ids_souvenir"),
                texture = workshopSouvenirTexture[1]
            }
        };

        Audio.On = false;
        BuildingLevelUp();
        Audio.On = true;
    }

    protected override void BuildingLevelUp()
    {
        base.BuildingLevelUp();

        // Both lists are rebuilt together on every level-up, which keeps their indices aligned and
        // adds recipes newly unlocked by level.
        _orders = new List<BuildingsGUI.OrderInputClass>();
        _recipeOrders = new List<SouvenirRecipt>();

        foreach (var recipe in GameObjectsDictionaryLinks.Links.souvenirRecipts)
        {
            if (!recipe.show) continue;

            // For example, a recipe with neededLvl 3 is skipped at BuildingLevel 2 and listed
            // after the building reaches level 3.
            if (recipe.neededLvl > BuildingLevel) continue;

            _orders.Add(recipe.GetOrder());
            _recipeOrders.Add(recipe);
        }
    }

    public override bool WorkerArrived(BaseCharacter character)
    {
        // Workers are accepted only while an order runs; otherwise the worker gets an empty state
        // list and false is returned.
        if (_started) return base.WorkerArrived(character);


        character.SetStateList(new List<ICharacter.BehaviourState>());
        return false;
    }

    protected override void Update()
    {
        // Base update logic runs only while _payed is true; otherwise any present workers play
        // waitAnimation.
        if (_payed)
        {
            base.Update();
            
        }
        else
        {
            foreach (var worker in WorkersList)
            {
                worker.CrossfadeAnimation(waitAnimation);
            }
        }

        if (!_payed && _started)
        {
            if (CostProducts.Count <= 0 || CostProducts.Any(costProduct => costProduct.Amount <= 0)) return;

            // Started with nothing queued: clears _started and releases workers, looping over a
            // copy so the loop stays valid if WorkedLeaved removes workers from WorkersList.
            if (_recipeItems.Count <= 0)
            {
                _started = false;
                var bufferList = new List<BaseCharacter>(WorkersList);
                foreach (var worker in bufferList)
                {
                    WorkedLeaved(worker);
                    worker.SetStateList(new List<ICharacter.BehaviourState>());
                }
            }
        }
    }

    protected override void OnGUI()
    {
        if (!BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Souvenir))
        {
            base.OnGUI();
            if (WorkersList.Count > 0)
            {
                var rect = GameObjectToScreenPoint.GetRectangle(gameObject);
                rect.height = 20;
                rect.y -= rect.height;
                // Progress as a whole percent, e.g. 5 of 20 seconds elapsed gives 25.
                PopupGUI.DrawProgressBar(rect, (int)((workingTimeLapsed / WorkingTime) * 100), start: 0, end: 100)();
            }
            else if (_started)
            {
                // Queued work but no worker present: a mark texture is centred above the building,
                // shifted by the x and y of sizeAndPadding.
                var rect = GameObjectToScreenPoint.GetRectangle(gameObject);
                var sizePadding = GameObjectsDictionaryLinks.Links.buildingMark.sizeAndPadding;
                var markRect = new Rect(rect.x + (rect.width / 2) - (sizePadding.width / 2) + sizePadding.x, rect.y - sizePadding.height + sizePadding.y, sizePadding.width, sizePadding.height);
                GUI.DrawTexture(markRect, GameObjectsDictionaryLinks.Links.buildingMark.marktexture, ScaleMode.ScaleToFit);
            }
        }
        else
        {
            var orderOuts = new List<Texture>();

            foreach (var recipe in _recipeItems)
            {
                orderOuts.Add(recipe.GetTexture());
            }

            // Refreshed every frame because activeObjects[3] can change after Start.
            _orderTop[0].enabled = InGameGUI.activeObjects[3];
            _order = _buildingsGUI.DrawOrderGUI(
                lastOrder: _order,
                topList: _orderTop,
                inItems: _orders,
                outItems: orderOuts,
                buildingLevel: BuildingLevel,
                progressBar: workingTimeLapsed / WorkingTime);

            if (_order.clicked)
            {
                if (_order.addItem)
                {
                    // A recipe is queued only if its products could be removed. StartCook always
                    // reads index 0, so adding to a running queue leaves the current job
                    // unchanged.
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
                    // Cancelling refunds the clicked queued recipe's products, then removes it
                    // from the queue.
                    GameVars.Instance.products.AddProduct(_recipeItems[_order.index].neededProducts);

                    _recipeItems.RemoveAt(_order.index);

                    if (_recipeItems.Count == 0)
                    {
                        workingTimeLapsed = 0f;
                        _payed = false;
                    }

                    // Cancelling index 0, the job in progress, resets the timer and loads the new
                    // head. On an empty queue, StartCook changes nothing.
                    if (_order.index <= 0)
                    {
                        workingTimeLapsed = 0f;
                        StartCook();
                    }
                }
            }
        }
        GUI.enabled = true;
    }

    void StartCook()
    {
        if (_recipeItems.Count > 0)
        {
            var item = _recipeItems[0];
            _souvenir = item.outProducts;
            CostProducts = item.neededProducts;
            // The same 20 seconds applies to every recipe.
            WorkingTime = 20f;

            _itemCount = item.count;
        }
    }

    protected override void MouseOver()
    {
        base.MouseOver();
        TooltipGUI.tooltipString.buildings = LocalizationVars.Instance.localizationStrings.GetString("ids_building" + Name) + new string('★', BuildingLevel);
        if (_payed)
        {
            TooltipGUI.tooltipString.buildings += string.Format("\n" + LocalizationVars.Instance.localizationStrings.GetString("ids_making") + " {0} [{1}]", Souvenir.GetLocalizationString(_souvenir), _recipeItems.Count);
        }
    }

    protected override void WorkingTimeElapsed(BaseCharacter baseCharacter)
    {
        // The finished batch is credited, then the head is removed. An empty queue clears both
        // flags and releases the workers; otherwise the next recipe is loaded.
        GameVars.Instance.souvenirs.AddItem(_souvenir, _itemCount);

        _payed = true;
        workingTimeLapsed = 0f;
        _recipeItems.RemoveAt(0);

        if (_recipeItems.Count <= 0)
        {
            _started = false;
            _payed = false;

            var bufferList = new List<BaseCharacter>(WorkersList);
            foreach (var worker in bufferList)
            {
                WorkedLeaved(worker);
                worker.SetStateList(new List<ICharacter.BehaviourState>());
            }
        }
        if (_recipeItems.Count > 0)
        {
            StartCook();
        }
    }

    /// <summary>
    /// The empty body makes this call do nothing for the shop.
    /// </summary>
    public override void SendCharacterToBase(BaseCharacter character, GameObject _base)
    {

    }

    protected override void MouseClick()
    {
        // Opening the souvenir menu makes OnGUI draw the order screen instead of the progress bar
        // or mark.
        BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Souvenir);
    }
}
