using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameLevelFixture;
using static Player;

// The town's buildings and economy (B1-B5, B16, B17, B20, B21) in the game level as the start
// builds it: the build menu clicked, ghosts picked up and dropped on buildings, the pointer moved.
public class TownTests
{
	// The ghosts the dark cab brings, once in the town.
	static List<BaseCharacter> Ghosts()
	{
		EngineHost.RunSeconds(12f);
		return SystemVars.Instance.CharacterList;
	}

	// A player catches the ghost while it stands (and the camera, after the last clicks) and drops
	// it on the building.
	static void SendToWork(BaseCharacter ghost, GameObject building)
	{
		EngineHost.RunSeconds(1f);
		for (int i = 0; i < 300 && ghost.CurrentState.BehavioutType != typeof(Idle); i++)
			EngineHost.RunFrame();
		ClickObject(ghost.gameObject);
		Assert.True(DragCharacter.isHoldingCharacter, ghost.Name + " not caught");
		EngineHost.RunFrames(2);
		ClickObject(building);
	}

	// The arrow key held until the camera stops at its limit.
	static void Look(KeyCode arrow)
	{
		EngineHost.Press(arrow);
		EngineHost.RunSeconds(1f);
		EngineHost.Release(arrow);
		EngineHost.RunSeconds(1f);
	}

	[Fact]
	public void B1_TheBuildMenuBuysASiteThatWorkersPayInStagesAndBuild()
	{
		using (GameLevelFixture.Game())
		{
			List<BaseCharacter> ghosts = Ghosts();
			GameObject site = GameObject.Find("House3Site");
			GameEvent houseQuest = new GameEvent();
			houseQuest.objectsForEvent.Add(site);
			// The quest that brings in the build menu unlocks its button (its lesson closed); the
			// house quest marks its slot.
			Assert.False(InGameGUI.activeObjects[1]);
			new QuestEvent_House1upgrade2().StartEvent(new GameEvent());
			Assert.True(InGameGUI.activeObjects[1]);
			EngineHost.RunFrame();
			ClickButton(Close);
			QuestEvent_BuildHouse3 build = new QuestEvent_BuildHouse3();
			build.StartEvent(houseQuest);
			Give(Products.ProductTypes.Wood, 20);
			Give(Products.ProductTypes.Gold, 10);
			Give(Products.ProductTypes.Ore, 5);
			EngineHost.RunFrame();

			// The menu opens on the houses' tab, its second item (house 3) marked; buying it
			// brings the site into the town.
			ClickButton(null, "image \"buttonBuild\"");
			EngineHost.RunFrame();
			Rect item = Find("Button", Text("ids_buildhouse3")).Value;
			Assert.True(item.Contains(Find("DrawTexture", null, "image \"buildingMark\"").Value.center));
			ClickButton(Text("ids_buildhouse3"));
			Assert.Equal(0, buildingMenu.buildOpen);
			Assert.Equal(9, site.layer);
			Assert.Equal(10, Count(Products.ProductTypes.Wood));
			ClickButton(Close);

			// Two ghosts pay the first half of the cost and wait for the rest.
			Look(KeyCode.UpArrow);
			SendToWork(ghosts[0], site);
			SendToWork(ghosts[1], site);
			EngineHost.RunSeconds(20f);
			Assert.Equal(0, Count(Products.ProductTypes.Wood));
			Assert.Equal(0, Count(Products.ProductTypes.Ore));
			Assert.True(site != null);
			Assert.False(build.StartEvent(houseQuest));

			Give(Products.ProductTypes.Wood, 10);
			Give(Products.ProductTypes.Ore, 5);
			EngineHost.RunSeconds(20f);
			Assert.True(site == null);
			Assert.Equal(0, Count(Products.ProductTypes.Wood));
			House house = SystemVars.Instance.HouseList.Single(h => h.buildingId == BaseBuilding.BuildingId.house3);
			Assert.Equal(9, house.gameObject.layer);
			Assert.True(build.StartEvent(houseQuest));
		}
	}

	[Fact]
	public void B2_UpgradesLevelUpAfterTheirTimersWithTheirEffects()
	{
		using (GameLevelFixture.Game())
		{
			InGameGUI.activeObjects[1] = true;
			Give(Products.ProductTypes.Wood, 70);
			Give(Products.ProductTypes.Gold, 60);
			Give(Products.ProductTypes.Ore, 75);
			Give(Products.ProductTypes.Crystals, 12);
			EngineHost.RunFrame();
			ClickButton(null, "image \"buttonBuild\"");
			EngineHost.RunFrame();
			// The mana generator's site, bought and then built (as a save that holds it built).
			ClickButton(Text("ids_buildmanagenerator"));
			Built<Managenerator>(BaseBuilding.BuildingId.managenerator);
			ClickButton(Text("ids_buildmanagenerator"));
			ClickButton(Text("ids_buildwarehouse"));
			ClickButton(Text("ids_buildtab2"));
			ClickButton(Text("ids_buildhouse1"));
			ClickButton(Close);
			Assert.Equal(0, Count(Products.ProductTypes.Wood));
			Assert.Equal(0, Count(Products.ProductTypes.Ore));

			EngineHost.RunSeconds(10f);
			Assert.Equal(6, GameVars.Instance.population);
			Assert.Equal(100, GameVars.Instance.products.GetProductMaximum(Products.ProductTypes.Wood));
			Assert.Equal(300, GameVars.Instance.products.GetProductMaximum(Products.ProductTypes.Mana));
			EngineHost.RunSeconds(11f);
			Assert.Equal(7, GameVars.Instance.population);
			Assert.Equal(300, GameVars.Instance.products.GetProductMaximum(Products.ProductTypes.Wood));
			Assert.Equal(600, GameVars.Instance.products.GetProductMaximum(Products.ProductTypes.Mana));
		}
	}

	[Fact]
	public void B3_WorkersEarnAndCarryToTheWarehouseUpToTheCapAndTreesRunOut()
	{
		using (GameLevelFixture.Game())
		{
			List<BaseCharacter> ghosts = Ghosts();
			GameObject tree = GameObject.Find("Tree1");
			Give(Products.ProductTypes.Wood, 80);
			SendToWork(ghosts[0], tree);
			SendToWork(ghosts[1], GameObject.Find("Sawmill"));
			EngineHost.RunSeconds(20f);
			Assert.InRange(Count(Products.ProductTypes.Wood), 82, 99);

			EngineHost.RunSeconds(60f);
			Assert.Equal(100, Count(Products.ProductTypes.Wood));
			Assert.Contains(UI.LocalizationString("ids_notenough") + Products.GetLocalizationString(Products.ProductTypes.Wood), MessageSystem.Messages);
			// The tree ran out; its worker brought the last load and is free.
			Assert.True(tree == null);
			Assert.False(ghosts[0].IsBusy);
		}
	}

	[Fact]
	public void B4_TheWarehouseWindowShowsTheStock()
	{
		using (GameLevelFixture.Game())
		{
			Give(Products.ProductTypes.Wood, 30);
			Give(Products.ProductTypes.Food, 5);
			GameVars.Instance.souvenirs.AddItem(Souvenir.SouvenirItem.Wood, 2);
			new QuestEvent_ResTutorial().StartEvent(null);
			EngineHost.RunFrame();
			ClickButton(Close);

			ClickButton(null, "image \"buttonWarehouse\"");
			EngineHost.RunFrame();
			Assert.NotNull(Find("Label", Products.GetLocalizationString(Products.ProductTypes.Wood) + "\\n30 / 100"));
			Assert.NotNull(Find("Label", Products.GetLocalizationString(Products.ProductTypes.Food) + "\\n5 / 100"));
			Assert.NotNull(Find("Label", Souvenir.GetLocalizationString(Souvenir.SouvenirItem.Wood) + "\\n2 / 100"));
			Assert.DoesNotContain(Lines(), line => line.StartsWith("Label [") && line.Contains(Products.GetLocalizationString(Products.ProductTypes.Ore) + "\\n"));
			ClickButton(Close);
			Assert.False(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Warehouse));
		}
	}

	[Fact]
	public void B5_HungryIdleGhostsEatAtTheFoodTableOrFetchFood()
	{
		using (GameLevelFixture.Game())
		{
			// With no food two hungry ghosts wait at the table, then go to the berry bush, which has
			// one work point: one fetches some and eats it, the other, turned away, eats once food comes.
			List<BaseCharacter> ghosts = Ghosts();
			ghosts[1].hunger.hunger = 0f;
			ghosts[2].hunger.hunger = 0f;
			EngineHost.RunSeconds(90f);
			Assert.True(ghosts[1].hunger.hunger > 0f);
			Assert.True(ghosts[2].hunger.hunger > 0f);

			// With food in stock the next one eats at the table.
			Give(Products.ProductTypes.Food, 5);
			ghosts[0].hunger.hunger = 0f;
			EngineHost.RunSeconds(20f);
			Assert.True(ghosts[0].hunger.hunger > 90f);
		}
	}

	// Whether the trade post's window lets the player put a ghost in the order: its button lies
	// over the population's block.
	static bool GhostsOffered()
	{
		EngineHost.RunFrame();
		Rect block = Find("Label", null, "tooltip \"" + Products.GetLocalizationString(Products.ProductTypes.Population) + "\\n").Value;
		return All("Button", "", " enabled ").Contains(block);
	}

	[Fact]
	public void B16_HousesGivePopulationThatLimitsGhostPurchases()
	{
		using (GameLevelFixture.Game())
		{
			Ghosts();
			Assert.Equal(6, GameVars.Instance.population);
			Built<OrderBuilding_TradePost>(BaseBuilding.BuildingId.tradepost);
			ClickButton(null, "image \"buttonTrade\"");
			Assert.True(GhostsOffered());

			// Three more ghosts fill the houses: none can be bought until a new house stands.
			GameObjectsDictionaryLinks.Links.DarkCabScript.CharsOrder(3);
			EngineHost.RunSeconds(8f);
			Assert.Equal(6, SystemVars.Instance.CharacterList.Count);
			Assert.False(GhostsOffered());
			Built<House>(BaseBuilding.BuildingId.house3);
			Assert.Equal(9, GameVars.Instance.population);
			Assert.True(GhostsOffered());
		}
	}

	[Fact]
	public void B17_TheDecorationMenuBuildsOnTheSquareAndLanternsSwitchOnAClick()
	{
		using (GameLevelFixture.Game())
		{
			InGameGUI.activeObjects[1] = true;
			Give(Products.ProductTypes.Wood, 20);
			Give(Products.ProductTypes.Gold, 20);
			EngineHost.RunFrame();
			ClickButton(null, "image \"buttonBuild\"");
			ClickButton(Text("ids_buildtab4"));
			ClickButton(Text("ids_buildlanterns"));
			ClickButton(Close);
			Assert.Equal(0, Count(Products.ProductTypes.Wood));
			Decorations lanterns = (Decorations)Object.FindObjectOfType(typeof(Decorations));
			Assert.Equal(SquareUpgradeManager.Square.transform, lanterns.transform.parent);

			GameObject lamp = lanterns.laternLight[0];
			EngineHost.RunSeconds(1f);
			ClickObject(lamp);
			Assert.False(lamp.renderer.enabled);
			Assert.True(lanterns.laternLight[1].renderer.enabled);
			ClickObject(lamp);
			Assert.True(lamp.renderer.enabled);
		}
	}

	[Fact]
	public void B20_ClearingTheBlockageWakesTheZoneBehindIt()
	{
		using (GameLevelFixture.Game())
		{
			List<BaseCharacter> ghosts = Ghosts();
			GameObject blockage = GameObject.Find("Blockage");
			Transform zone = GameObject.Find("Zone").transform;
			Collider tree = zone.Find("ZoneTree1").collider;
			Collider scroll = zone.Find("HiddenScroll").collider;
			GameObject light = zone.Find("ZoneLantern/Light").gameObject;
			Assert.False(tree.enabled || scroll.enabled || light.active);

			// Workers clear the blockage as they build a site, paying its wood in two stages.
			Give(Products.ProductTypes.Wood, 10);
			Look(KeyCode.RightArrow);
			SendToWork(ghosts[0], blockage);
			SendToWork(ghosts[1], blockage);
			EngineHost.RunSeconds(30f);
			Assert.True(blockage == null);
			Assert.Equal(0, Count(Products.ProductTypes.Wood));
			EngineHost.RunFrame();
			Assert.True(tree.enabled && scroll.enabled && light.active);
		}
	}

	[Fact]
	public void B21_LabelsRiseOverBuildingsAndWhatThePointerIsOverLightsUp()
	{
		using (GameLevelFixture.Game())
		{
			List<BaseCharacter> ghosts = Ghosts();
			Give(Products.ProductTypes.Food, 5);
			ghosts[1].hunger.hunger = 0f;
			SendToWork(ghosts[0], GameObject.Find("Tree1"));

			// "+2 Wood" rises over the warehouse when the wood comes in, "-1 Food" where a ghost eats.
			GameObject warehouse = GameObject.Find("Warehouse");
			var labels = new Dictionary<string, Vector3>();
			AddProductVisualization rising = null;
			float from = 0f;
			for (int i = 0; i < 900 && (labels.Count < 2 || rising == null); i++)
			{
				EngineHost.RunFrame();
				foreach (AddProductVisualization label in Object.FindObjectsOfType(typeof(AddProductVisualization)))
				{
					if (!labels.ContainsKey(label.textMesh.text.Trim()))
						labels[label.textMesh.text.Trim()] = label.transform.position;
					if (rising == null && label.textMesh.text.StartsWith("+"))
					{
						rising = label;
						from = label.transform.position.y;
					}
				}
			}
			string wood = Products.GetLocalizationString(Products.ProductTypes.Wood);
			string food = Products.GetLocalizationString(Products.ProductTypes.Food);
			Assert.True(labels.ContainsKey("+2 " + wood), string.Join(", ", labels.Keys));
			Assert.True(labels.ContainsKey("-1 " + food), string.Join(", ", labels.Keys));
			Assert.True(Vector3.Distance(warehouse.transform.position, labels["+2 " + wood]) < 600f);
			EngineHost.RunFrames(10);
			Assert.True(rising.transform.position.y > from);

			// The light over a building and a decoration fade in under the pointer.
			Rect r = warehouse.GetRectangle();
			LightPulsing glow = warehouse.GetComponent<LightPulsing>();
			EngineHost.SetMouse(r.center.x, r.center.y);
			EngineHost.RunSeconds(1.5f);
			Assert.Equal(0f, glow.ligthningMaterialOver.GetFloat("_Alpha"));
			Give(Products.ProductTypes.Wood, 20);
			Give(Products.ProductTypes.Gold, 20);
			GameObjectsDictionaryLinks.Links.decorationMenuItems[0].Build();
			BrightnesChange bright = (BrightnesChange)Object.FindObjectOfType(typeof(BrightnesChange));
			r = bright.gameObject.GetRectangle();
			EngineHost.SetMouse(r.center.x, r.center.y + r.height / 4);
			EngineHost.RunSeconds(1.5f);
			Assert.Equal(1f, bright.mats[0].GetFloat("_Brightnes"));
			Assert.Equal(1f, glow.ligthningMaterialOver.GetFloat("_Alpha"));
		}
	}
}
