/*
 * Runs a workshop building where the player queues recipes from an order menu, paying each
 * recipe's products up front, and one worker turns the head of the queue into workshop items.
 * Start and BuildingLevelUp build the index-aligned _orders and _recipeOrders lists that the menu
 * works on. OnGUI adds queue entries, or removes them and refunds their products. StartCook loads
 * the head recipe's output, count and a work time of 30, and WorkingTimeElapsed credits that
 * output, drops the head and loads the next. _started and _payed decide whether workers are
 * accepted and whether base.Update advances the work.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ProductItem = Products.ProductItem;

public class OrderBuilding_Workshop : BaseBuilding
{
	public List<ProductItem> CostProducts;
	public List<Texture> workshopSouvenirTexture;

	private BuildingsGUI _buildingsGUI;
	/// <summary>
	/// Tabs shown above the order menu: index 0 is the workshop tab, and index 1 is the souvenir
	/// tab, whose enabled flag OnGUI refreshes every frame the menu is open.
	/// </summary>
	private List<BuildingsGUI.OrderTopClass> _orderTop;
	private List<BuildingsGUI.OrderInputClass> _orders;

	private BuildingsGUI.OrderOutputClass _order = new BuildingsGUI.OrderOutputClass();

	/// <summary>
	/// Recipes the menu offers, kept index-aligned with _orders so that the clicked _order.index
	/// picks the matching recipe.
	/// </summary>
	public List<WorkshopProducts.WorkshopProductRecipt> _recipeOrders;

	/// <summary>
	/// Queue of paid recipes; element 0 is the one being made.
	/// </summary>
	public List<WorkshopProducts.WorkshopProductRecipt> _recipeItems = new List<WorkshopProducts.WorkshopProductRecipt>();
	public WorkshopProducts.WorkshopProductItem _workshopProductItem;
	public int _itemCount;
	public bool _payed;

	public bool _started;

	private Vector2 _scroll;

	protected override void Start()
	{
		_buildingsGUI = 
					((InGameGUI)FindObjectOfType(typeof(InGameGUI))).buildingsGUI;
		base.Start();
		InGameGUI.activeObjects[3] = true;
		workersMaximum = 1;
		_orderTop = new List<BuildingsGUI.OrderTopClass>
		{ 
			new BuildingsGUI.OrderTopClass
			{
				active=true, enabled = InGameGUI.activeObjects[3], menuItem = BuildingsGUI.OpenMenuItems.Workshop, name = LocalizationVars.Instance.localizationStrings.GetString("ids_workshop"), texture = workshopSouvenirTexture[0]
			},
			new BuildingsGUI.OrderTopClass
			{
				enabled = InGameGUI.activeObjects[8], menuItem = BuildingsGUI.OpenMenuItems.Souvenir, name = LocalizationVars.Instance.localizationStrings.GetString("ids_souvenir"), texture = workshopSouvenirTexture[1]
			}
		};

		Audio.On = false;
		BuildingLevelUp();
		Audio.On = true;
	}

	protected override void BuildingLevelUp()
	{
		base.BuildingLevelUp();
		// Both lists are rebuilt together from the workshop recipes, keeping only shown ones whose
		// neededLvl is at most BuildingLevel; at level 2, for example, a recipe needing level 3 is
		// left out of both.
		_orders = new List<BuildingsGUI.OrderInputClass>();
		_recipeOrders = new List<WorkshopProducts.WorkshopProductRecipt>();
		foreach (WorkshopProducts.WorkshopProductRecipt recipe in GameObjectsDictionaryLinks.Links.workshopRecipts)
		{
			if (!recipe.show)
				continue;
			if (recipe.neededLvl > BuildingLevel)
				continue;
			_orders.Add(recipe.GetOrder());
			_recipeOrders.Add(recipe);
		}
	}

	public override bool WorkerArrived(BaseCharacter character)
	{
		// Until a recipe is queued, an arriving worker gets an empty behaviour list and is
		// refused.
		if (_started)
			return base.WorkerArrived(character);
		character.SetStateList(new List<ICharacter.BehaviourState>());
		return false;
	}

	protected override void Update()
	{
		// Work only advances while paid; otherwise any workers play the wait animation.
		if (_payed)
		{
			base.Update();
		}
		else
		{
			foreach (BaseCharacter worker in WorkersList)
			{
				worker.CrossfadeAnimation(waitAnimation);
			}
		}

		if (!_payed && _started)
		{
			if (CostProducts.Count <= 0 || CostProducts.Any(costProduct => costProduct.Amount <= 0))
				return;

			// With nothing left queued, the building stops and every worker is released; the list
			// is copied first, so the loop does not rely on WorkersList staying unchanged while
			// workers leave.
			if (_recipeItems.Count <= 0)
			{
				_started = false;
				List<BaseCharacter> tmpCharList = new List<BaseCharacter>(WorkersList);
				foreach (BaseCharacter worker in tmpCharList)
				{
					WorkedLeaved(worker);
					worker.SetStateList(new List<ICharacter.BehaviourState>());
				}
			}
		}
	}

	protected override void OnGUI()
	{
		if (!BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Workshop))
		{
			base.OnGUI();
			if (WorkersList.Count > 0)
			{
				Rect r = GameObjectToScreenPoint.GetRectangle(gameObject, 0);
				r.height = 20f;
				r.y -= r.height;
				// Progress is drawn as a 0 to 100 percentage, e.g. 15 elapsed of a work time of 30
				// draws 50.
				PopupGUI.DrawProgressBar(r, (int) (workingTimeLapsed/WorkingTime*100), 0, 100)();
			}
			else if (_started)
			{
				Rect r = GameObjectToScreenPoint.GetRectangle(gameObject, 0);
				Rect mark = GameObjectsDictionaryLinks.Links.buildingMark.sizeAndPadding;
				// The mark texture is centred horizontally over the building's screen rectangle
				// and sits just above it, offset by the mark's padding.
				Rect markRect = new Rect(
					r.x + r.width/2 - mark.width/2 + mark.x,
					r.y - mark.height + mark.y,
					mark.width,
					mark.height);
				GUI.DrawTexture(markRect, GameObjectsDictionaryLinks.Links.buildingMark.marktexture, ScaleMode.ScaleToFit);
			}
		}
		else
		{
			List<Texture> orderTextures = new List<Texture>();
			foreach (WorkshopProducts.WorkshopProductRecipt recipe in _recipeItems)
			{
				orderTextures.Add(recipe.GetTexture());
			}
			_orderTop[1].enabled = InGameGUI.activeObjects[8];
			float percent = (workingTimeLapsed/WorkingTime);
			_order = _buildingsGUI.DrawOrderGUI(_order, _orderTop, _orders, orderTextures, BuildingLevel, percent);

			if (_order.clicked)
			{
				if (_order.addItem)
				{
					// Products are taken first; only if RemoveProducts succeeds is the recipe
					// queued and the head loaded, otherwise a message lists what the recipe needs.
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
					// Removing an entry refunds its full neededProducts. If the queue becomes
					// empty, the timer resets and _payed clears; if the head (index 0) was
					// removed, the timer restarts and StartCook loads the new head.
					GameVars.Instance.products.AddProduct(_recipeItems[_order.index].neededProducts);
					_recipeItems.RemoveAt(_order.index);
					if (_recipeItems.Count == 0)
					{
						workingTimeLapsed = 0;
						_payed = false;
					}
					if (_order.index <= 0)
					{
						workingTimeLapsed = 0;
						StartCook();
					}
				}
			}
		}
		// GUI.enabled is reset after drawing, so GUI drawn afterwards is not left disabled by the
		// menu.
		GUI.enabled = true;
	}

	private void StartCook()
	{
		// Always loads element 0, so calling it while a head is already loaded just reloads the
		// same recipe.
		if (_recipeItems.Count <= 0) 
			return;
		WorkshopProducts.WorkshopProductRecipt order = _recipeItems[0];
		_workshopProductItem = order.outProducts;
		CostProducts = order.neededProducts;
		WorkingTime = 30;
		_itemCount = order.count;
	}

	protected override void MouseOver()
	{
		base.MouseOver();

		// The tooltip is the localized building name followed by one star per level, e.g. level 3
		// gives three stars.
		TooltipGUI.tooltipString.buildings = LocalizationVars.Instance.localizationStrings.GetString("ids_building" + Name) + new string('★', BuildingLevel);
		if (_started && _payed)
		{
			TooltipGUI.tooltipString.buildings += string.Format("\n" + LocalizationVars.Instance.localizationStrings.GetString("ids_making"));
			TooltipGUI.tooltipString.product =
				new GUIContent(GameVars.Instance.workshopProducts.getTexture(_workshopProductItem));
		}
		else
		{
			TooltipGUI.tooltipString.product = null;
		}
	}

	protected override void WorkingTimeElapsed(BaseCharacter baseCharacter)
	{
		// Credits _itemCount of the output, resets the timer and drops the finished head; then it
		// either releases the workers when the queue is empty or loads the next recipe.
		GameVars.Instance.workshopProducts.AddItem(_workshopProductItem, _itemCount);
		_payed = true;
		workingTimeLapsed = 0;
		_recipeItems.RemoveAt(0);
		if (_recipeItems.Count <= 0)
		{
			_started = false;
			List<BaseCharacter> tmpCharList = new List<BaseCharacter>(WorkersList);
			foreach (BaseCharacter worker in tmpCharList)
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

	public override void SendCharacterToBase(BaseCharacter character, GameObject _base)
	{
		//overrided
	}

	protected override void MouseClick()
	{
		BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Workshop);
	}
}
