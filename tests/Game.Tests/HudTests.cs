using UnityEngine;
using Xunit;
using static GameLevelFixture;
using static Player;

// The HUD (G6), messages and tooltips (G7), the cursor (G8) and the camera (G9), as a player
// meets them in the game level.
public class HudTests
{
	[Fact]
	public void HudShowsTheStockAndTheChosenGhostAndOpensWhatIsUnlocked()
	{
		using (GameLevelFixture.Game())
		{
			EngineHost.RunSeconds(6f);
			Give(Products.ProductTypes.Gold, 30);
			BaseCharacter ghost = GameVars.Instance.selectedBaseCharacter;
			ghost.Product = new Products.ProductItem(Products.ProductTypes.Ore, 2);
			EngineHost.RunFrame();

			// The bar: population of the houses, the stock against its maximum.
			Assert.NotNull(Find("Label", "3 / 6", "tooltip \"" + Products.GetLocalizationString(Products.ProductTypes.Population)));
			Assert.NotNull(Find("Label", "30 / 300", "tooltip \"" + Products.GetLocalizationString(Products.ProductTypes.Gold)));
			Assert.NotNull(Find("Label", null, "tooltip \"300/300\""));

			// The panel: name, hunger, busy, the product carried; next and previous.
			Assert.NotNull(Find("Label", ghost.Name));
			string info = Text("ids_charhunger") + " " + (int)ghost.hunger.hunger + "%\\n" + Text(ghost.IsBusy ? "ids_charbusy" : "ids_charfree") + "\\n" + Text("ids_charproduct");
			Assert.NotNull(Find("Label", info));
			Assert.NotNull(Find("Label", "x2", "image \"productOre\""));
			Rect face = Find("DrawTexture", null, "image \"characterFace\"").Value;
			EngineHost.Click(face.xMax + 10f, face.center.y);
			Assert.NotSame(ghost, GameVars.Instance.selectedBaseCharacter);
			EngineHost.Click(face.xMin - 10f, face.center.y);
			Assert.Same(ghost, GameVars.Instance.selectedBaseCharacter);

			// A main button is locked until the game unlocks it: the warehouse's by its tutorial.
			ClickButton(null, "image \"buttonWarehouse\"");
			Assert.False(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Warehouse));
			new QuestEvent_ResTutorial().StartEvent(null);
			EngineHost.RunFrame();
			ClickButton(Close);
			ClickButton(null, "image \"buttonWarehouse\"");
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Warehouse));
			BuildingsGUI.HideAllMenus();

			EngineHost.RunFrame();
			ClickButton(null, "image \"godHandOff\"");
			Assert.False(GameVars.Instance.isGodHand);
			new TutorialCast().StartEvent(null);
			EngineHost.RunFrame();
			ClickButton(null, "tooltip \"" + Text("ids_godhandon") + "\"");
			Assert.True(GameVars.Instance.isGodHand);
			EngineHost.RunFrame();
			Assert.NotNull(Find("Button", null, "tooltip \"" + Text("ids_godhandoff") + "\""));
		}
	}

	[Fact]
	public void MessagesGoByTimeOrClickAndTooltipsFollowThePointer()
	{
		using (GameLevelFixture.Game())
		{
			MessageSystem.AddMessage("first");
			MessageSystem.AddMessage("second");
			EngineHost.RunFrame();
			ClickButton("first");
			EngineHost.RunFrame();
			Assert.NotNull(Find("Button", "second"));
			EngineHost.RunSeconds(10.1f);
			Assert.Null(Find("Button", "second"));

			// Over a HUD button, then over a building and its product, with a trade post in the town.
			Built<OrderBuilding_TradePost>(BaseBuilding.BuildingId.tradepost);
			Rect button = Find("Button", null, "image \"buttonWarehouse\"").Value;
			EngineHost.SetMouse(button.center.x, button.center.y);
			EngineHost.RunFrames(10);
			Assert.NotNull(Find("Label", Text("ids_toolTipWarehouse"), "depth 2"));
			Rect sawmill = GameObject.Find("Sawmill").GetRectangle();
			EngineHost.SetMouse(sawmill.center.x, sawmill.center.y);
			EngineHost.RunFrames(10);
			Assert.NotNull(Find("Label", Text("ids_buildingsawmill1"), "depth 2"));
			Assert.NotNull(Find("Label", "\\n x5", "image \"productWood\" enabled depth 2"));
			EngineHost.SetMouse(1000f, 60f);
			EngineHost.RunFrames(10);
			Assert.Null(Find("Label", null, "depth 2"));
		}
	}

	static void Hover(GameObject go)
	{
		Rect r = go.GetRectangle();
		EngineHost.SetMouse(r.center.x, r.center.y);
		EngineHost.RunFrames(2);
	}

	static void AssertCursor(string texture)
	{
		Assert.NotNull(Find("DrawTexture", null, "image \"" + texture + "\" enabled depth 0"));
	}

	// A ghost that no building hides.
	static BaseCharacter GhostInTheOpen()
	{
		foreach (BaseCharacter ghost in SystemVars.Instance.CharacterList)
		{
			Vector2 c = ghost.gameObject.GetRectangle().center;
			RaycastHit hit;
			if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(c.x, Screen.height - c.y, 0f)), out hit, float.PositiveInfinity, -1) && hit.collider == ghost.collider)
				return ghost;
		}
		return null;
	}

	[Fact]
	public void TheCursorShowsWhatIsUnderItAndClicksGoToIt()
	{
		using (GameLevelFixture.Game())
		{
			// The ghosts have come and stand about the town.
			EngineHost.RunSeconds(20f);
			GameObject warehouse = GameObject.Find("Warehouse");
			Hover(warehouse);
			AssertCursor("cursorWorkActive");
			ClickObject(warehouse);
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Warehouse));
			BuildingsGUI.HideAllMenus();

			BaseCharacter ghost = GhostInTheOpen();
			Hover(ghost.gameObject);
			AssertCursor("cursorNormalActive");

			// With the god hand it shows the magic.
			GameVars.Instance.isGodHand = true;
			Hover(ghost.gameObject);
			AssertCursor("cursorMagicActive");

			// Nothing under it.
			EngineHost.SetMouse(1000f, 60f);
			EngineHost.RunFrame();
			AssertCursor("cursorMagic");
		}
	}

	[Fact]
	public void TheCameraMovesByKeysDragAndEdgesWithinItsLimits()
	{
		using (GameLevelFixture.Game())
		{
			Transform rig = GameObjectsDictionaryLinks.Links.cameraHolder.transform;
			Vector3 start = rig.position;
			EngineHost.Press(KeyCode.RightArrow);
			EngineHost.RunFrames(3);
			EngineHost.Release(KeyCode.RightArrow);
			EngineHost.RunFrames(30);
			Assert.True(rig.position.x > start.x + 50f);
			Assert.Equal(start.y, rig.position.y, 1);

			// Dragging the ground drags the town along: the camera goes the other way.
			start = rig.position;
			EngineHost.SetMouse(500f, 400f);
			EngineHost.RunFrame();
			EngineHost.Press(KeyCode.Mouse0);
			EngineHost.RunFrame();
			EngineHost.SetMouse(600f, 450f);
			EngineHost.RunFrame();
			Assert.Equal(start.x - 100f, rig.position.x, 1);
			Assert.Equal(start.y + 50f, rig.position.y, 1);
			EngineHost.Release(KeyCode.Mouse0);
			EngineHost.RunFrames(30);

			// The top left corner of the screen moves it up and left, as far as the limits.
			EngineHost.SetMouse(1f, 1f);
			EngineHost.RunSeconds(20f);
			Assert.Equal(Screen.width / 2f + 20f, rig.position.x, 1);
			Assert.Equal(GameLevel.CameraLimits.y - Screen.height / 2f, rig.position.y, 1);
			Assert.Equal(CameraMover.fixedZ, rig.position.z, 1);
		}
	}
}
