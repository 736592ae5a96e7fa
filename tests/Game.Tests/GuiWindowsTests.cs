using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The GUI windows (B1, B4, B6, B7, B9, B10, G3, G13, C7), each opened and clicked as a player does,
// through the building, button or quest that calls it.
public class GuiWindowsTests
{
	// The last frame's controls as the host's screen command lists them: kind [x y w h] "text" ...
	static List<string> Controls()
	{
		MethodInfo describe = typeof(GUI).GetMethod("DescribeControls", BindingFlags.Static | BindingFlags.NonPublic);
		return ((IEnumerable<string>)describe.Invoke(null, null)).ToList();
	}

	static readonly Regex Line = new Regex("^(\\w+) \\[(-?\\d+) (-?\\d+) (-?\\d+) (-?\\d+)\\] \"(.*?)\"(.*)$");

	// The last control of that kind and text (any text for null) drawn in the last frame whose
	// line also holds rest (image, tooltip ...).
	static Rect? Find(string kind, string text, string rest = null)
	{
		Rect? found = null;
		foreach (string line in Controls())
		{
			Match m = Line.Match(line);
			if (m.Success && m.Groups[1].Value == kind && (text == null || m.Groups[6].Value == text) && (rest == null || m.Groups[7].Value.Contains(rest)))
				found = new Rect(Num(m, 2), Num(m, 3), Num(m, 4), Num(m, 5));
		}
		return found;
	}

	static float Num(Match m, int group)
	{
		return float.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture);
	}

	static void Click(Rect r)
	{
		EngineHost.Click(r.x + r.width / 2, r.y + r.height / 2);
	}

	static void ClickButton(string text, string rest = null)
	{
		Rect? r = Find("Button", text, rest);
		Assert.True(r.HasValue, "no button \"" + text + "\" " + rest + " on the screen");
		Click(r.Value);
	}

	static void ClickObject(GameObject go)
	{
		Click(go.GetRectangle());
	}

	static string Close
	{
		get { return UI.LocalizationString("ids_close"); }
	}

	static Products Stock
	{
		get { return GameVars.Instance.products; }
	}

	[Fact]
	public void WarehouseWindowShowsTheStockAndCloses()
	{
		using (GameLevelFixture.Game())
		{
			Stock.AddProduct(new Products.ProductItem(Products.ProductTypes.Wood, 30));
			ClickObject(GameObject.Find("Warehouse"));
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Warehouse));
			EngineHost.RunFrame();
			Assert.Contains(Controls(), line => line.Contains(Products.GetLocalizationString(Products.ProductTypes.Wood) + "\\n30 / 100"));

			ClickButton(Close);
			Assert.False(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Warehouse));
		}
	}

	[Fact]
	public void BuildMenuOpensOnTheQuestTabAndBuysTheMarkedItem()
	{
		using (GameLevelFixture.Game())
		{
			// What a quest that points at the warehouse (tab 3, slot 1) does, the build menu unlocked.
			InGameGUI.activeObjects[1] = true;
			buildingMenu.buildOpen = 3;
			buildingMenu.positionOpen = 1;
			Stock.AddProduct(new Products.ProductItem(Products.ProductTypes.Wood, 40));
			Stock.AddProduct(new Products.ProductItem(Products.ProductTypes.Gold, 40));
			EngineHost.RunFrame();

			ClickButton(null, "image \"buttonBuild\"");
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.BuildMenu0));
			EngineHost.RunFrame();

			// The menu opens on that tab with the warehouse marked; buying it levels the warehouse
			// up and ends the mark.
			Assert.NotNull(Find("DrawTexture", null, "image \"buildingMark\""));
			WarehouseBuilding warehouse = GameObject.Find("Warehouse").GetComponent<WarehouseBuilding>();
			ClickButton(UI.LocalizationString("ids_buildwarehouse"));
			Assert.True(warehouse._levelingUp > 0);
			Assert.Equal(0, Stock.GetProductCount(Products.ProductTypes.Wood));
			Assert.Equal(0, buildingMenu.buildOpen);

			// The decorations tab.
			ClickButton(UI.LocalizationString("ids_buildtab4"));
			Assert.NotNull(Find("Button", UI.LocalizationString("ids_buildfountain")));
			ClickButton(Close);
			Assert.False(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.BuildMenu0));
		}
	}

	[Fact]
	public void KitchenOrderWindowQueuesARecipeAndTakesItBack()
	{
		using (GameLevelFixture.Game())
		{
			// The kitchen's site, built.
			GameObject built = GameObject.Find("KitchenSite").GetComponent<RepairBuilding>().CompleteRepair();
			EngineHost.RunFrame();
			OrderBuilding_Kitchen kitchen = built.GetComponent<OrderBuilding_Kitchen>();
			Stock.AddProduct(new Products.ProductItem(Products.ProductTypes.PurpleMoss, 2));
			Stock.AddProduct(new Products.ProductItem(Products.ProductTypes.Food, 2));

			ClickObject(kitchen.gameObject);
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Kitchen));
			EngineHost.RunFrame();

			// The first recipe (purple peek: 2 purple moss, 2 food) is paid and queued.
			ClickButton(null, "image \"productPurplePeek\" tooltip \"" + UI.LocalizationString("ids_productPurplePeek"));
			Assert.Single(kitchen._recipeItems);
			Assert.Equal(0, Stock.GetProductCount(Products.ProductTypes.PurpleMoss));
			EngineHost.RunFrame();
			Assert.Contains(Controls(), line => line.Contains("image \"progressBarBack\""));

			// A click on the queued dish takes it back and refunds it.
			ClickButton(null, "image \"productPurplePeek\" tooltip \"" + UI.LocalizationString("ids_cancel") + "\"");
			Assert.Empty(kitchen._recipeItems);
			Assert.Equal(2, Stock.GetProductCount(Products.ProductTypes.PurpleMoss));

			// The farm tab opens the farm's window in its place.
			ClickButton(null, "image \"tabFarm\"");
			Assert.False(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Kitchen));
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Farm));
			EngineHost.RunFrame();
			ClickButton(Close);
			Assert.False(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Farm));
		}
	}

	[Fact]
	public void FarmWindowSwitchesTheCropOfItsCells()
	{
		using (GameLevelFixture.Game())
		{
			// The farm upgraded once: its beds offer a second crop.
			Farm farm = GameObject.Find("Farm").GetComponent<Farm>();
			farm.BuildingLevel = 1;
			EngineHost.RunFrame();
			List<GardenCell> cells = new List<GardenCell>(farm.GardenCellDic.Keys);
			Assert.Equal(4, cells.Count);

			ClickObject(farm.gameObject);
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Farm));
			EngineHost.RunFrame();

			ClickButton(Products.GetLocalizationString(Products.ProductTypes.PurpleMoss));
			foreach (GardenCell cell in cells)
				Assert.Equal(Products.ProductTypes.PurpleMoss, cell.Product.Type);
			ClickButton(Close);
			Assert.False(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Farm));
		}
	}

	[Fact]
	public void MainMenuFromThePauseAsksYesOrNo()
	{
		using (GameLevelFixture.Game())
		{
			ClickButton(LocalizationVars.Instance.localizationStrings.GetString("ids_menu").ToUpper());
			Assert.True(GamePause.isPause);
			string mainMenu = LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuMain");

			ClickButton(mainMenu);
			EngineHost.RunFrame();
			ClickButton(UI.LocalizationString("ids_no"));
			EngineHost.RunFrame();
			Assert.Equal(2, Application.loadedLevel);
			Assert.Null(Find("Button", UI.LocalizationString("ids_yes")));

			ClickButton(mainMenu);
			EngineHost.RunFrame();
			ClickButton(UI.LocalizationString("ids_yes"));
			Assert.Equal(1, Application.loadedLevel);
			Assert.False(GamePause.isPause);
		}
	}

	[Fact]
	public void CheatPanelAndTheArtifactWindows()
	{
		using (GameLevelFixture game = new GameLevelFixture())
		{
			Cheating._enable = true;
			game.LoadGame();
			EngineHost.Press(KeyCode.C);
			EngineHost.RunFrame();
			EngineHost.Release(KeyCode.C);
			EngineHost.RunFrame();
			EngineHost.RunFrame();

			// The centre popup holds the cheat panel; its button learns every artifact.
			ClickButton("Add MOAR artifacts!");
			Assert.True(GameVars.Instance.artifacts.IsLearned(Artifacts.ArtifactTypes.MinerHelmet));
			ClickButton("Close");
			EngineHost.RunFrame();
			Assert.Null(Find("Button", "Add MOAR artifacts!"));

			// Then one window for each artifact newly learned, until it is closed.
			int learned = GameVars.Instance.artifacts._artifactLearnedList.Count;
			Artifacts.ArtifactTypes first = GameVars.Instance.artifacts._artifactLearnedList[0].type;
			Assert.NotNull(Find("Label", Artifacts.GetLocalizationString(first)));
			ClickButton(Close);
			Assert.Equal(first, Assert.Single(InfoView.artifacts));
			for (int i = 1; i < learned; i++)
				ClickButton(Close);
			Assert.Equal(learned, InfoView.artifacts.Count);
			EngineHost.RunFrame();
			Assert.Null(Find("Button", Close));
		}
	}

	[Fact]
	public void CharacterCardHoldsTheDialogUntilClosed()
	{
		using (GameLevelFixture.Game())
		{
			new TutorialWork().StartEvent(null);
			Assert.True(CharacterGui.flag);
			EngineHost.RunFrame();
			Assert.NotNull(Find("Label", UI.LocalizationString("ids_characterGolem")));

			ClickButton(Close);
			Assert.False(CharacterGui.flag);
			EngineHost.RunFrame();
			Assert.Null(Find("Label", UI.LocalizationString("ids_characterGolem")));
		}
	}
}
