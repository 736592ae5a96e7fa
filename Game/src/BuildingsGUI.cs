/*
 * Draws the building windows with Unity's immediate-mode GUI, so every method runs each frame and
 * reports clicks through its return value. Open state lives in static flags that OpenMenu
 * switches. Every window starts with BeginWindow, which leaves a GUI group open for its caller to
 * close with GUI.EndGroup before any menu switch. Items are listed through DrawGrid, whose single
 * static scroll position is reset when a menu opens or the build tab changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The building windows. One menu is open at a time (_openMenus, a flag a menu). DrawGUI, called
/// by InGameGUI, draws the windows no building draws itself: the build menu, the warehouse and the
/// farm. DrawOrderGUI and DrawOrderGUIKitchen draw the order window of the building that calls
/// them and return the click of the frame.
/// </summary>
[Serializable]
public class BuildingsGUI
{
	public enum OpenMenuItems
	{
		Farm,
		Kitchen,
		Warehouse,
		BuildMenu0,
		Laboratory,
		Workshop,
		Trade,
		Mana,
		Souvenir
	}

	/// <summary>
	/// A tab of an order window: the menu it opens, whether it can be chosen (enabled) and whether
	/// it is the window on screen (active).
	/// </summary>
	[Serializable]
	public class OrderTopClass
	{
		public string name;
		public Texture texture;
		public OpenMenuItems menuItem;
		public bool enabled;
		public bool active;
	}

	/// <summary>
	/// An item that can be ordered: what it makes and the two products it needs.
	/// </summary>
	[Serializable]
	public class OrderInputClass
	{
		public GUIContent targetTexture;
		public GUIContent firstProduct;
		public GUIContent secondProduct;
	}

	/// <summary>
	/// The click of a frame in an order window: an item to order (addItem) or a queued item to take
	/// back, at index.
	/// </summary>
	public class OrderOutputClass
	{
		public bool clicked;
		public bool addItem;
		public int index;
	}

	/// <summary>
	/// Tabs 0 to 2 list building items of that menu type; the last tab lists decorations.
	/// </summary>
	private const int BuildTabs = 4;

	/// <summary>
	/// One flag per OpenMenuItems value, indexed by the value; its size follows the enum.
	/// </summary>
	public static List<bool> _openMenus = new List<bool>(new bool[Enum.GetValues(typeof(OpenMenuItems)).Length]);

	private static int _buildTab;
	/// <summary>
	/// Kept between openings: a farm window opened away from every farm shows the one last shown.
	/// </summary>
	private static Farm _farm;
	private static Vector2 _scroll;

	public Texture windowTexture;
	public Texture itemTexture;
	public GUIStyle titleStyle;
	public GUIStyle tabStyle;
	public GUIStyle itemStyle;
	public GUIStyle textStyle;
	public GUIStyle closeStyle;

	// The windows on the screen (UI.CalculateRect).
	public Vector4 windowRect = new Vector4(2f, 2f, 0.9f, 1.3f);
	public Vector4 orderWindowRect = new Vector4(2f, 2f, 0.9f, 1.3f);
	public Vector4 kitchenWindowRect = new Vector4(2f, 2f, 0.8f, 1.3f);
	// The parts of a window, as fractions of it: x, y, width, height.
	public Vector4 perctTitle = new Vector4(0.05f, 0.02f, 0.65f, 0.07f);
	public Vector4 perctClose = new Vector4(0.75f, 0.9f, 0.2f, 0.07f);
	public Vector4 perctTabs = new Vector4(0.05f, 0.1f, 0.9f, 0.08f);
	public Vector4 perctItems = new Vector4(0.05f, 0.2f, 0.9f, 0.68f);
	/// <summary>
	/// Shorter than perctItems, leaving room below for the queue label, the queue row and the
	/// progress bar.
	/// </summary>
	public Vector4 perctOrderItems = new Vector4(0.05f, 0.2f, 0.9f, 0.47f);
	public Vector4 perctQueueLabel = new Vector4(0.05f, 0.68f, 0.4f, 0.05f);
	/// <summary>
	/// Queued items sit in one row of square cells as wide as the row is high, with no wrapping.
	/// </summary>
	public Vector4 perctQueue = new Vector4(0.05f, 0.74f, 0.9f, 0.1f);
	public Vector4 perctProgress = new Vector4(0.05f, 0.85f, 0.5f, 0.035f);
	public int columns = 4;
	public int orderColumns = 5;
	public int kitchenColumns = 4;
	// Height of a cell over its width, and the margin inside a cell.
	public float cellHeight = 1.2f;
	public float cellPadding = 0.04f;
	public float titleRatio = 1.5f;
	public float textRatio = 8f;

	public static void OpenMenu(OpenMenuItems item)
	{
		// Read before HideAllMenus clears it, which makes the call a toggle: asking for the open
		// menu closes it, asking for another replaces it.
		bool open = !_openMenus[(int)item];
		HideAllMenus();
		if (!open)
			return;
		_openMenus[(int)item] = true;
		_scroll = Vector2.zero;
		// A pending quest pointer opens the build menu on its tab: buildOpen 2 gives tab 1, and
		// anything above 4 is held to the last tab.
		if (item == OpenMenuItems.BuildMenu0 && buildingMenu.buildOpen > 0)
			_buildTab = Mathf.Min(buildingMenu.buildOpen, BuildTabs) - 1;
		// Falls back to the farm shown before when none is under the pointer.
		if (item == OpenMenuItems.Farm)
			_farm = FarmUnderPointer() ?? _farm;
	}

	public static bool isOpenMenu(OpenMenuItems item)
	{
		return _openMenus[(int)item];
	}

	public static void HideAllMenus()
	{
		for (int i = 0; i < _openMenus.Count; i++)
			_openMenus[i] = false;
	}

	public void DrawGUI()
	{
		int depth = GUI.depth;
		bool enabled = GUI.enabled;
		GUI.depth = 20;
		// The HUD leaves GUI.enabled as its last button needs it.
		GUI.enabled = !GamePause.isPause;
		// Only one window is drawn, the first open in this order.
		if (isOpenMenu(OpenMenuItems.BuildMenu0))
			DrawBuildMenu();
		else if (isOpenMenu(OpenMenuItems.Warehouse))
			DrawWarehouse();
		else if (isOpenMenu(OpenMenuItems.Farm))
			DrawFarm();
		GUI.depth = depth;
		GUI.enabled = enabled;
	}

	public OrderOutputClass DrawOrderGUI(OrderOutputClass lastOrder, List<OrderTopClass> topList, List<OrderInputClass> inItems, List<Texture> outItems, int buildingLevel, float progressBar)
	{
		return DrawOrder(orderWindowRect, orderColumns, lastOrder, topList, inItems, outItems, buildingLevel, progressBar);
	}

	public OrderOutputClass DrawOrderGUIKitchen(OrderOutputClass lastOrder, List<OrderTopClass> topList, List<OrderInputClass> inItems, List<Texture> outItems, int buildingLevel, float progressBar)
	{
		return DrawOrder(kitchenWindowRect, kitchenColumns, lastOrder, topList, inItems, outItems, buildingLevel, progressBar);
	}

	private OrderOutputClass DrawOrder(Vector4 rect, int cols, OrderOutputClass order, List<OrderTopClass> topList, List<OrderInputClass> inItems, List<Texture> outItems, int buildingLevel, float progressBar)
	{
		// The caller's object is reused and cleared every frame, so clicked is true only in the
		// frame of a click.
		order.clicked = false;
		order.addItem = false;
		order.index = 0;

		GUI.depth = 20;
		GUI.enabled = !GamePause.isPause;
		// The window title and close button belong to the first tab marked active, and one must
		// be.
		OrderTopClass current = topList.Find(top => top.active);
		bool close;
		Rect window = BeginWindow(rect, current.name + " " + new string('★', buildingLevel), out close);

		int? tab = DrawTabs(window, topList.Count, i => topList[i].name, i => topList[i].texture, i => topList[i].enabled, i => topList[i].active);

		// A click on an item to order reports addItem with the item's index.
		int add = DrawGrid(UI.Part(window, perctOrderItems), inItems.Count, cols, (r, i) => DrawOrderItem(r, inItems[i]));
		if (add >= 0)
		{
			order.clicked = true;
			order.addItem = true;
			order.index = add;
		}

		UI.Label(UI.Part(window, perctQueueLabel), UI.LocalizationString("ids_queue"), textStyle, 1.5f);
		Rect queue = UI.Part(window, perctQueue);
		Rect cell = new Rect(queue.x, queue.y, queue.height, queue.height);
		// A click on a queued item reports it with addItem false; its tooltip comes from
		// ids_cancel.
		for (int i = 0; i < outItems.Count; i++)
		{
			if (GUI.Button(cell, new GUIContent(outItems[i], UI.LocalizationString("ids_cancel")), itemStyle))
			{
				order.clicked = true;
				order.addItem = false;
				order.index = i;
			}
			cell.x += cell.width;
		}
		if (outItems.Count > 0)
			PopupGUI.DrawProgressBar(UI.Part(window, perctProgress), (int)(progressBar * 100), 0, 100)();

		// Closes the group BeginWindow opened; switching menus is done after it, outside the
		// window.
		GUI.EndGroup();

		// A tab click takes precedence over close; close toggles the current tab's menu, which
		// shuts it while its flag is set.
		if (tab.HasValue)
			OpenMenu(topList[tab.Value].menuItem);
		else if (close)
			OpenMenu(current.menuItem);
		// Written every frame, so it is cleared whenever GUI.tooltip is empty.
		TooltipGUI.tooltipString.mainGUI = !string.IsNullOrEmpty(GUI.tooltip) ? GUI.tooltip : string.Empty;
		return order;
	}

	private bool DrawOrderItem(Rect r, OrderInputClass item)
	{
		GUI.DrawTexture(r, itemTexture);
		// The top 65% is the clickable target; the rest splits into two halves for the two
		// products, and only the target reports a click.
		Rect target = new Rect(r.x, r.y, r.width, r.height * 0.65f);
		bool click = GUI.Button(target, item.targetTexture, itemStyle);
		textStyle.fontSize = Mathf.RoundToInt(r.width / textRatio);
		Rect need = new Rect(r.x, target.yMax, r.width / 2, r.height - target.height);
		GUI.Label(need, item.firstProduct, textStyle);
		need.x += need.width;
		GUI.Label(need, item.secondProduct, textStyle);
		return click;
	}

	private void DrawBuildMenu()
	{
		bool close;
		Rect window = BeginWindow(windowRect, UI.LocalizationString("ids_build"), out close);

		int? tab = DrawTabs(window, BuildTabs, i => UI.LocalizationString("ids_buildtab" + (i + 1)), i => null, i => true, i => i == _buildTab);
		if (tab.HasValue)
		{
			_buildTab = tab.Value;
			_scroll = Vector2.zero;
		}

		List<BuildMenuItems.AbstractMenuItem> items = new List<BuildMenuItems.AbstractMenuItem>();
		if (_buildTab < BuildTabs - 1)
			items.AddRange(GameObjectsDictionaryLinks.Links.buildingMenuItems.Where(item => item.menuType == (BuildMenuItems.MenuType)_buildTab).Cast<BuildMenuItems.AbstractMenuItem>());
		else
			items.AddRange(GameObjectsDictionaryLinks.Links.decorationMenuItems.Cast<BuildMenuItems.AbstractMenuItem>());
		// active is read first: it also hides an item that has no level left.
		List<bool> active = items.Select(item => item.active).ToList();
		// Backwards, so removals keep items and active in step index by index.
		for (int i = items.Count - 1; i >= 0; i--)
		{
			if (!items[i].show)
			{
				items.RemoveAt(i);
				active.RemoveAt(i);
			}
		}

		// The quest's slot: an item's slot is its index in the tab (index % 100, the items being
		// numbered tab * 100 + slot); of two in a slot, the one still to build.
		Func<BuildMenuItems.AbstractMenuItem, bool> inSlot = item => item.index % 100 == buildingMenu.positionOpen;
		// Only when the quest's tab is the one shown: the first item in the quest slot still at
		// level 0, else the first in that slot; -1 marks none. With slot 3 holding items at levels
		// 1 and 0, the level 0 one is marked.
		int marked = buildingMenu.buildOpen == _buildTab + 1 ? items.FindIndex(item => inSlot(item) && (item.buildLvl == 0 || !items.Any(other => inSlot(other) && other.buildLvl == 0))) : -1;
		int clicked = DrawGrid(UI.Part(window, perctItems), items.Count, columns, (r, i) => DrawBuildItem(r, items[i], active[i], i == marked));
		GUI.EndGroup();

		if (clicked >= 0)
		{
			// Read before Build so a change made by Build can be seen; when the marked item's
			// level changes, the quest pointer and with it the mark are cleared.
			int level = items[clicked].buildLvl;
			items[clicked].Build();
			if (clicked == marked && items[clicked].buildLvl != level)
				buildingMenu.buildOpen = buildingMenu.positionOpen = 0;
		}
		if (close)
			OpenMenu(OpenMenuItems.BuildMenu0);
	}

	private bool DrawBuildItem(Rect r, BuildMenuItems.AbstractMenuItem item, bool active, bool marked)
	{
		GUI.DrawTexture(r, itemTexture);
		bool enabled = GUI.enabled;
		// An inactive item is drawn disabled but still shown; the previous state is restored
		// after.
		GUI.enabled = enabled && active;
		string cost = item.GetCost();
		bool click = GUI.Button(r, new GUIContent(UI.LocalizationString("ids_build" + item.name), cost), itemStyle);
		GUI.DrawTexture(new Rect(r.x, r.y, r.width, r.height * 0.5f), item.icon, ScaleMode.ScaleToFit);
		textStyle.fontSize = Mathf.RoundToInt(r.width / textRatio);
		GUI.Label(new Rect(r.x, r.y + r.height * 0.65f, r.width, r.height * 0.35f), cost, textStyle);
		GUI.enabled = enabled;
		if (marked)
		{
			Rect mark = GameObjectsDictionaryLinks.Links.buildingMark.sizeAndPadding;
			// The mark is centred horizontally on the cell at its top, shifted and sized by
			// sizeAndPadding.
			GUI.DrawTexture(new Rect(r.x + r.width / 2 - mark.width / 2 + mark.x, r.y + mark.y, mark.width, mark.height),
				GameObjectsDictionaryLinks.Links.buildingMark.marktexture, ScaleMode.ScaleToFit);
		}
		return click;
	}

	private void DrawWarehouse()
	{
		bool close;
		Rect window = BeginWindow(windowRect, UI.LocalizationString("ids_warehouse"), out close);

		Products products = GameVars.Instance.products;
		List<GUIContent> stock = new List<GUIContent>();
		// Only stock above zero is listed; products show their own maximum, workshop items and
		// souvenirs the general GetProductMaximum(), as Name, newline, 5 / 20.
		foreach (Products.ProductTypes type in Enum.GetValues(typeof(Products.ProductTypes)))
		{
			int count = products.GetProductCount(type);
			if (count > 0)
				stock.Add(new GUIContent(Products.GetLocalizationString(type) + "\n" + count + " / " + products.GetProductMaximum(type), products.getTexture(type)));
		}
		foreach (WorkshopProducts.WorkshopProductItem item in Enum.GetValues(typeof(WorkshopProducts.WorkshopProductItem)))
		{
			int count = GameVars.Instance.workshopProducts.GetItemCount(item);
			if (count > 0)
				stock.Add(new GUIContent(WorkshopProducts.GetLocalizationString(item) + "\n" + count + " / " + products.GetProductMaximum(), GameVars.Instance.workshopProducts.getTexture(item)));
		}
		foreach (Souvenir.SouvenirItem item in Enum.GetValues(typeof(Souvenir.SouvenirItem)))
		{
			int count = GameVars.Instance.souvenirs.GetItemCount(item);
			if (count > 0)
				stock.Add(new GUIContent(Souvenir.GetLocalizationString(item) + "\n" + count + " / " + products.GetProductMaximum(), GameVars.Instance.souvenirs.getTexture(item)));
		}

		DrawGrid(UI.Part(window, perctItems), stock.Count, columns, (r, i) =>
		{
			GUI.DrawTexture(r, itemTexture);
			GUI.DrawTexture(new Rect(r.x, r.y, r.width, r.height * 0.55f), stock[i].image, ScaleMode.ScaleToFit);
			textStyle.fontSize = Mathf.RoundToInt(r.width / textRatio);
			GUI.Label(new Rect(r.x, r.y + r.height * 0.6f, r.width, r.height * 0.4f), stock[i].text, textStyle);
			return false;
		});
		GUI.EndGroup();

		if (close)
			OpenMenu(OpenMenuItems.Warehouse);
	}

	private void DrawFarm()
	{
		if (_farm == null)
			_farm = SystemVars.Instance.farmList[0];
		Farm farm = _farm;

		bool close;
		Rect window = BeginWindow(windowRect, UI.LocalizationString("ids_farm"), out close);
		// One crop per level plus one, up to the crops available: level 2 with 5 products offers
		// 3.
		int crops = Mathf.Min(farm.availableProducts.Count, farm.BuildingLevel + 1);
		// The first garden cell's product counts as the current one, and its button is disabled.
		int current = farm.GardenCellDic.Keys.First().productIndex;
		bool enabled = GUI.enabled;
		int chosen = DrawGrid(UI.Part(window, perctItems), crops, columns, (r, i) =>
		{
			Products.ProductTypes type = farm.availableProducts[i].Type;
			GUI.enabled = enabled && i != current;
			bool click = GUI.Button(r, new GUIContent(Products.GetLocalizationString(type), GameVars.Instance.products.getTexture(type),
				UI.LocalizationString("ids_product" + type + "tooltip")), itemStyle);
			GUI.enabled = enabled;
			return click;
		});
		if (chosen >= 0)
		{
			foreach (GardenCell cell in farm.GardenCellDic.Keys)
			{
				// Each cell steps through products until it reaches the chosen one, at most once
				// around the list, so the loop ends even if that index is never reached.
				for (int n = 0; n < farm.availableProducts.Count && cell.productIndex != chosen; n++)
					cell.SwitchProduct();
			}
		}
		GUI.EndGroup();

		if (close)
			OpenMenu(OpenMenuItems.Farm);
	}

	/// <summary>
	/// Draws the background, title and close button of a window and leaves its group open.
	/// </summary>
	private Rect BeginWindow(Vector4 rect, string title, out bool close)
	{
		Rect window = rect.CalculateRect();
		// Each window rectangle is added to InGameGUI.NoActive only once, however many frames draw
		// it.
		if (!InGameGUI.NoActive.Contains(window))
			InGameGUI.NoActive.Add(window);
		GUI.DrawTexture(window, windowTexture);
		GUI.BeginGroup(window);

		UI.Label(UI.Part(window, perctTitle), title, titleStyle, titleRatio);
		Rect closeRect = UI.Part(window, perctClose);
		closeStyle.fontSize = (int)(closeRect.height / 2);
		close = GUI.Button(closeRect, UI.LocalizationString("ids_close"), closeStyle);
		return window;
	}

	/// <summary>
	/// A row of tabs; returns the one clicked. The active tab and those not enabled cannot be clicked.
	/// </summary>
	private int? DrawTabs(Rect window, int count, Func<int, string> name, Func<int, Texture> texture, Func<int, bool> tabEnabled, Func<int, bool> active)
	{
		int? clicked = null;
		Rect tab = UI.Part(window, perctTabs);
		// Tabs share the width equally; Max(1, count) avoids dividing by zero with no tabs.
		tab.width /= Mathf.Max(1, count);
		tabStyle.fontSize = (int)(tab.height / 2);
		bool enabled = GUI.enabled;
		for (int i = 0; i < count; i++)
		{
			GUI.enabled = enabled && tabEnabled(i) && !active(i);
			if (GUI.Button(tab, new GUIContent(name(i), texture(i)), tabStyle))
				clicked = i;
			tab.x += tab.width;
		}
		GUI.enabled = enabled;
		return clicked;
	}

	/// <summary>
	/// Cells of count items in cols columns, scrolled when they do not fit in area; returns the
	/// index of the item whose drawing reported a click.
	/// </summary>
	private int DrawGrid(Rect area, int count, int cols, Func<Rect, int, bool> drawItem)
	{
		int clicked = -1;
		float width = area.width;
		// Rows round up: 9 items in 4 columns make 3 rows.
		int rows = (count + cols - 1) / cols;
		// When the rows would overflow the area, the scrollbar's width is taken off so cells do
		// not sit under it.
		if (rows * width / cols * cellHeight > area.height)
			width -= GUI.skin.verticalScrollbar.fixedWidth;
		float w = width / cols;
		float h = w * cellHeight;
		_scroll = GUI.BeginScrollView(area, _scroll, new Rect(0, 0, width, rows * h));
		for (int i = 0; i < count; i++)
		{
			// Cell width is w, height w times cellHeight, inset by w times cellPadding on each
			// side: in a 400-pixel area with 4 columns, cellHeight 1.2 and padding 0.04, cell 1 is
			// drawn at (104, 4), 92 by 112.
			Rect r = new Rect((i % cols) * w + w * cellPadding, (i / cols) * h + w * cellPadding, w * (1 - 2 * cellPadding), h - w * 2 * cellPadding);
			if (drawItem(r, i))
				clicked = i;
		}
		GUI.EndScrollView();
		return clicked;
	}

	private static Farm FarmUnderPointer()
	{
		// Mouse y counts from the bottom and GUI y from the top, hence the flip.
		Vector2 pointer = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		foreach (Farm farm in SystemVars.Instance.farmList)
		{
			// The first farm whose rectangle contains the pointer wins; null when none does.
			if (farm.gameObject.GetRectangle().Contains(pointer))
				return farm;
		}
		return null;
	}
}
