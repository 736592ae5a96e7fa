/*
 * Tests each workshop by simulated player input inside the game level that GameLevelFixture.Game()
 * opens and the using block closes. Each test gathers the cab's ghosts, puts buildings in place
 * with Built, stocks the warehouse with Give, and then drives the building's window with clicks.
 * It drops ghosts on buildings with PutToWork, runs game time through EngineHost, and checks
 * stock, flags and GUI lines. Every on-screen action goes through LookAt first, which moves the
 * camera rig so that the target's screen rectangle is valid for the click that follows. WorkRate
 * and Guests turn game state into numbers that the circus, god-hand and hotel tests compare.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameLevelFixture;
using static Player;

// The workshops (B6-B15, B18, B19), each run as a player runs it in the game level: its window
// opened and clicked, ghosts dropped on it, game time run.
public class WorkshopTests
{
	// The ghosts the dark cab brings to a new town.
	static List<BaseCharacter> Ghosts()
	{
		// Six game seconds give the dark cab time to bring its ghosts; the list is copied, so
		// ghosts added to CharacterList later leave the test's indexes unchanged.
		EngineHost.RunSeconds(6f);
		return new List<BaseCharacter>(SystemVars.Instance.CharacterList);
	}

	// The camera looks at the object (as the arrow keys would bring it), a frame runs.
	static void LookAt(GameObject go)
	{
		// The rig is moved rather than the camera itself, since the rig is what the arrow keys
		// scroll.
		Transform rig = GameObjectsDictionaryLinks.Links.cameraHolder.transform;
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		// The object's pixel offset from the screen centre is added to the rig. For example, on a
		// 1024×768 screen an object at (700, 300) gives a shift of (188, −84).
		rig.position += new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, 0f);
		// The frame lets the moved camera take effect before any rectangle is measured or clicked.
		EngineHost.RunFrame();
	}

	// A player picks the ghost up and drops it on the building.
	static void PutToWork(BaseCharacter ghost, GameObject building)
	{
		// The ghost has to be on screen for its click to pick it up, and the building has to be on
		// screen for the drop.
		LookAt(ghost.gameObject);
		ClickObject(ghost.gameObject);
		Assert.True(DragCharacter.isHoldingCharacter, ghost.Name + " was not picked up");
		LookAt(building);
		Rect r = building.GetRectangle();
		// The pointer is placed and a frame run before the click, so the drop happens with the
		// pointer already over the building's centre.
		EngineHost.SetMouse(r.center.x, r.center.y);
		EngineHost.RunFrame();
		Click(r);
		// This checks that the ghost now has a Work state aimed at this building, so a missed drop
		// fails here rather than in a later stock check.
		Assert.Contains(ghost.StateBehaviours, state => state.BehavioutType == typeof(Work) && state.Target == building);
		// The drop's click may open the building's window too.
		BuildingsGUI.HideAllMenus();
	}

	[Fact]
	public void FarmGrowsTheChosenCropAndItGoesToTheWarehouse()
	{
		using (GameLevelFixture.Game())
		{
			// Upgraded, as its build-menu item does: two more beds and a second crop.
			Farm farm = GameObject.Find("Farm").GetComponent<Farm>();
			// The level-up comes before Ghosts() so that the 6 + 15 seconds that follow cover its
			// upgrade before the bed count is checked.
			farm.LevelUp();
			List<BaseCharacter> ghosts = Ghosts();
			EngineHost.RunSeconds(15f);
			Assert.Equal(1, farm.BuildingLevel);
			Assert.Equal(4, farm.GardenCellDic.Count);

			LookAt(farm.gameObject);
			ClickObject(farm.gameObject);
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Farm));
			// One crop button sets the product of every bed at once, which the next line checks
			// bed by bed.
			ClickButton(Products.GetLocalizationString(Products.ProductTypes.PurpleMoss));
			Assert.All(farm.GardenCellDic.Keys, cell => Assert.Equal(Products.ProductTypes.PurpleMoss, cell.Product.Type));
			ClickButton(Close);

			PutToWork(ghosts[0], farm.gameObject);
			PutToWork(ghosts[1], farm.gameObject);
			// Two beds each: planted, watered, tended, then each bed's crop carried to the warehouse.
			for (int s = 0; s < 200 && Count(Products.ProductTypes.PurpleMoss) < 8; s++)
				EngineHost.RunSeconds(1f);
			Assert.Equal(8, Count(Products.ProductTypes.PurpleMoss));
		}
	}

	[Fact]
	public void KitchenCooksTheOrderedRecipesAndRefundsOneTakenBack()
	{
		using (GameLevelFixture.Game())
		{
			List<BaseCharacter> ghosts = Ghosts();
			OrderBuilding_Kitchen kitchen = Built<OrderBuilding_Kitchen>(BaseBuilding.BuildingId.kitchen);
			Give(Products.ProductTypes.PurpleMoss, 4);
			Give(Products.ProductTypes.Food, 4);

			LookAt(kitchen.gameObject);
			ClickObject(kitchen.gameObject);
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Kitchen));
			// The two buttons are matched by image and by the start of the tooltip.
			string dish = "image \"productPurplePeek\" tooltip \"" + Products.GetLocalizationString(Products.ProductTypes.PurplePeek);
			ClickButton(null, dish);
			ClickButton(null, dish);
			// Each order takes its ingredients when clicked: two orders use all 4 moss, 2 each,
			// and also 2 food each.
			Assert.Equal(0, Count(Products.ProductTypes.PurpleMoss));
			Assert.Equal(2, kitchen._recipeItems.Count);
			EngineHost.RunFrame();
			Assert.Contains(Lines(), line => line.Contains("image \"progressBarBack\""));
			// The second in the queue taken back: its ingredients come back.
			ClickButton(null, "image \"productPurplePeek\" tooltip \"" + UI.LocalizationString("ids_cancel"));
			Assert.Single(kitchen._recipeItems);
			Assert.Equal(2, Count(Products.ProductTypes.PurpleMoss));
			Assert.Equal(2, Count(Products.ProductTypes.Food));
			// The farm tab opens the farm's window in its place.
			ClickButton(null, "image \"tabFarm\"");
			Assert.False(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Kitchen));
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Farm));
			ClickButton(Close);

			PutToWork(ghosts[0], kitchen.gameObject);
			// One order remains, so 30 seconds yield exactly one dish, after which the queue is
			// empty, the kitchen stopped and its worker released.
			EngineHost.RunSeconds(30f);
			Assert.Equal(1, Count(Products.ProductTypes.PurplePeek));
			Assert.Empty(kitchen._recipeItems);
			Assert.False(kitchen._started);
			Assert.Empty(kitchen.WorkersList);
		}
	}

	// A label's place (where the block's own empty button lies too) clicked.
	static void ClickLabel(string text, string rest = null)
	{
		// A frame runs first so the lines that Find reads match the current window. A missing
		// label fails with its text and rest instead of a null dereference.
		EngineHost.RunFrame();
		Rect? r = Find("Label", text, rest);
		Assert.True(r.HasValue, "no label \"" + text + "\" " + rest + " on the screen");
		Click(r.Value);
	}

	[Fact]
	public void LaboratoryLearnsAPaidTechnologyAndRefundsACancelledOne()
	{
		using (GameLevelFixture.Game())
		{
			List<BaseCharacter> ghosts = Ghosts();
			OrderBuilding_Laboratory laboratory = Built<OrderBuilding_Laboratory>(BaseBuilding.BuildingId.laboratory);
			Give(Products.ProductTypes.Gold, 100);
			Give(Products.ProductTypes.Wood, 40);

			LookAt(laboratory.gameObject);
			ClickObject(laboratory.gameObject);
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Laboratory));
			string bridge = Technology.GetLocalizationString(Technology.TechnologyType.Bridgebuilding);
			// Ordering pays at once: 100 − 50 = 50 gold and 40 − 20 = 20 wood.
			ClickLabel(bridge);
			Assert.True(laboratory._payed);
			Assert.Equal(50, Count(Products.ProductTypes.Gold));
			Assert.Equal(20, Count(Products.ProductTypes.Wood));

			// The technology being researched, clicked, is cancelled and refunded.
			EngineHost.RunFrame();
			// The running research shows as a box with no text, its image, and a cancel tooltip;
			// clicking it cancels.
			Rect? current = Find("Box", "", "image \"techBridgebuilding\" tooltip \"" + UI.LocalizationString("ids_cancel"));
			Assert.True(current.HasValue);
			Click(current.Value);
			Assert.False(laboratory._payed);
			Assert.Equal(100, Count(Products.ProductTypes.Gold));
			Assert.Equal(40, Count(Products.ProductTypes.Wood));
			// A save now keeps the laboratory, with no research.
			List<string> errors = new List<string>();
			// Every message logged as anything other than LogType.Log, whether warning, error or
			// exception, is collected while SaveAll runs, so the empty check means the save logged
			// no such message.
			Application.RegisterLogCallback((text, stack, type) => { if (type != LogType.Log) errors.Add(text); });
			GameSerialization.SaveAll();
			Assert.Empty(errors);

			// The technology is ordered and paid again so that a worker can finish it.
			ClickLabel(bridge);
			ClickButton(Close);
			Assert.False(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Laboratory));
			PutToWork(ghosts[0], laboratory.gameObject);
			EngineHost.RunSeconds(40f);
			Assert.True(GameVars.Instance.technology.IsLearned(Technology.TechnologyType.Bridgebuilding));
			// _payed is false again once the technology is learned.
			Assert.False(laboratory._payed);
			Assert.Empty(laboratory.WorkersList);
		}
	}

	[Fact]
	public void WorkshopAndSouvenirShopMakeTheOrderedItems()
	{
		using (GameLevelFixture.Game())
		{
			List<BaseCharacter> ghosts = Ghosts();
			OrderBuilding_Workshop workshop = Built<OrderBuilding_Workshop>(BaseBuilding.BuildingId.workshop);
			OrderBuilding_SouvenirShop shop = Built<OrderBuilding_SouvenirShop>(BaseBuilding.BuildingId.souvenirshop);
			Give(Products.ProductTypes.Wood, 10);
			Give(Products.ProductTypes.Gold, 10);
			var got = new List<KeyValuePair<object, int>>();
			// Each ProductGetEvent is recorded with its item and count, so the test can check what
			// was reported and not only what is in stock.
			GameVars.Instance.ProductGetEvent += (product, count) => got.Add(new KeyValuePair<object, int>(product, count));

			LookAt(workshop.gameObject);
			ClickObject(workshop.gameObject);
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Workshop));
			ClickButton(null, "image \"workshopCart\"");
			// The cart costs 5 wood and all 10 gold. The souvenir then takes the other 5 wood.
			Assert.Equal(5, Count(Products.ProductTypes.Wood));
			Assert.Equal(0, Count(Products.ProductTypes.Gold));
			// Its souvenir tab opens the souvenir shop's window.
			ClickButton(null, "image \"tabSouvenir\"");
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Souvenir));
			ClickButton(null, "image \"souvenirWood\"");
			Assert.Equal(0, Count(Products.ProductTypes.Wood));
			ClickButton(Close);

			PutToWork(ghosts[0], workshop.gameObject);
			PutToWork(ghosts[1], shop.gameObject);
			// Forty seconds cover both orders, which are worked at the same time by their two
			// ghosts.
			EngineHost.RunSeconds(40f);
			Assert.Equal(1, GameVars.Instance.workshopProducts.GetItemCount(WorkshopProducts.WorkshopProductItem.Cart));
			Assert.Equal(1, GameVars.Instance.souvenirs.GetItemCount(Souvenir.SouvenirItem.Wood));
			// What is made is told as many as were made.
			Assert.Contains(got, e => e.Key.Equals(WorkshopProducts.WorkshopProductItem.Cart) && e.Value == 1);
			Assert.Contains(got, e => e.Key.Equals(Souvenir.SouvenirItem.Wood) && e.Value == 1);
			Assert.False(workshop._started || shop._started);
		}
	}

	[Fact]
	public void TradePostSellsGoodsAndBuysAGhostCrystalsAndAnArtifactThatComeAfterItsTime()
	{
		using (GameLevelFixture.Game())
		{
			Ghosts();
			OrderBuilding_TradePost post = Built<OrderBuilding_TradePost>(BaseBuilding.BuildingId.tradepost);
			Give(Products.ProductTypes.Wood, 10);
			Give(Products.ProductTypes.Gold, 250);

			LookAt(post.gameObject);
			ClickObject(post.gameObject);
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Trade));
			// The empty text plus the tooltip prefix pick each goods block; the click lands on the
			// block's own button.
			ClickLabel("", "tooltip \"" + Products.GetLocalizationString(Products.ProductTypes.Wood) + "\\n");
			ClickLabel("", "tooltip \"" + Products.GetLocalizationString(Products.ProductTypes.Population) + "\\n");
			ClickLabel("", "tooltip \"" + Products.GetLocalizationString(Products.ProductTypes.Crystals) + "\\n");
			ClickLabel("", "tooltip \"" + Artifacts.GetLocalizationString(Artifacts.ArtifactTypes.CellarMap) + "\\n");
			// The artifacts' list scrolls down to its last one, shown whole.
			Rect bar = Find("VerticalScrollbar", "").Value;
			// A click just above the scrollbar's bottom edge scrolls to the end of the list.
			EngineHost.Click(bar.center.x, bar.yMax - 1f);
			// A height of 64 means the last artifact is drawn whole rather than clipped by the
			// scroll view.
			Assert.Equal(64f, Find("Label", "", "tooltip \"" + Artifacts.GetLocalizationString(post.artifactsToSale[post.artifactsToSale.Count - 1]) + "\\n").Value.height);

			// The building under the Trade button does not take its click.
			Rect trade = Find("Button", UI.LocalizationString("ids_tradeButton")).Value;
			Rect building = post.gameObject.GetRectangle();
			// Moving the rig shifts the view the other way, so x is building minus button. y is
			// taken in the opposite order, matching how y runs in these rectangles; the next
			// assert confirms that the building lies under the button.
			GameObjectsDictionaryLinks.Links.cameraHolder.transform.position += new Vector3(building.center.x - trade.center.x, trade.center.y - building.center.y, 0f);
			EngineHost.RunFrame();
			Assert.True(post.gameObject.GetRectangle().Contains(trade.center));
			ClickButton(UI.LocalizationString("ids_tradeButton"));

			// Paid at once: 1 wood sold (3 gold), a ghost (100), a crystal (20) and the map (125) bought.
			Assert.Equal(9, Count(Products.ProductTypes.Wood));
			// The gold trace is 250 + 3 − 100 − 20 − 125 = 8.
			Assert.Equal(8, Count(Products.ProductTypes.Gold));
			ClickButton(Close);
			// The map comes between 15 and 21 seconds after the trade, so one check falls before
			// its time and one after.
			EngineHost.RunSeconds(15f);
			Assert.False(GameVars.Instance.artifacts.IsLearned(Artifacts.ArtifactTypes.CellarMap));
			EngineHost.RunSeconds(6f);
			Assert.True(GameVars.Instance.artifacts.IsLearned(Artifacts.ArtifactTypes.CellarMap));
			Assert.Equal(1, Count(Products.ProductTypes.Crystals));
			// The dark cab brings the ghost.
			EngineHost.RunSeconds(6f);
			// The bought ghost brings the list to 4.
			Assert.Equal(4, SystemVars.Instance.CharacterList.Count);
		}
	}

	[Fact]
	public void ManaGeneratorWhenReadyAddsItsManaAtAClick()
	{
		using (GameLevelFixture.Game())
		{
			Managenerator generator = Built<Managenerator>(BaseBuilding.BuildingId.managenerator);
			// Mana is lowered by 100 so that the level the click brings can be seen below the cap.
			GameVars.Instance.products.RemoveProduct(new Products.ProductItem(Products.ProductTypes.Mana, 100));
			LookAt(generator.gameObject);
			ClickObject(generator.gameObject);
			Assert.Equal(200, Count(Products.ProductTypes.Mana));

			EngineHost.RunSeconds(31f);
			ClickObject(generator.gameObject);
			// After 31 seconds the generator is ready again and a click adds 50. The immediate
			// second click adds nothing, since the generator is not ready yet.
			Assert.Equal(250, Count(Products.ProductTypes.Mana));
			ClickObject(generator.gameObject);
			Assert.Equal(250, Count(Products.ProductTypes.Mana));
		}
	}

	static int Guests()
	{
		// This counts the live Guest objects in the scene, which go to zero once all guests have
		// left.
		return Object.FindObjectsOfType(typeof(Guest)).Length;
	}

	[Fact]
	public void HotelGuestsArriveAndLeaveAndAClickCollectsTheGold()
	{
		using (GameLevelFixture.Game())
		{
			List<BaseCharacter> ghosts = Ghosts();
			Hotel hotel = Built<Hotel>(BaseBuilding.BuildingId.hotel);
			PutToWork(ghosts[0], hotel.gameObject);
			// This waits up to 70 seconds for the first guests; 1 or 2 may arrive.
			for (int s = 0; s < 70 && Guests() == 0; s++)
				EngineHost.RunSeconds(1f);
			Assert.InRange(Guests(), 1, 2);

			LookAt(hotel.gameObject);
			ClickObject(hotel.gameObject);
			// The first click collects 30 gold. The second collects nothing, so a click does not
			// collect the same gold twice.
			Assert.Equal(30, Count(Products.ProductTypes.Gold));
			ClickObject(hotel.gameObject);
			Assert.Equal(30, Count(Products.ProductTypes.Gold));

			// Their stay over, they pay and go back the way they came; the next come 40-60 s after the click.
			EngineHost.RunSeconds(16f);
			// Departing guests pay another 30, which brings the total to 60, and the ready marker
			// is gone.
			Assert.Equal(60, Count(Products.ProductTypes.Gold));
			Assert.Null(Find("DrawTexture", null, "image \"hotelReady\""));
			for (int s = 0; s < 60 && Guests() > 0; s++)
				EngineHost.RunSeconds(1f);
			Assert.Equal(0, Guests());
		}
	}

	// How fast the building's work goes on with the ghost working there (seconds of work a second),
	// over a time the ghost stays.
	static float WorkRate(BaseBuilding building, BaseCharacter ghost)
	{
		// The loop takes up to 400 half-second samples, which is 200 game seconds.
		for (int tries = 0; tries < 400; tries++)
		{
			float before = building.workingTimeLapsed;
			bool working = building.WorkersList.Contains(ghost);
			EngineHost.RunSeconds(0.5f);
			// A sample counts only if the ghost was a worker at both ends and the timer advanced,
			// so walking and leaving time are excluded. For example, going from 2.0 to 3.5 in 0.5
			// s gives a rate of 3.
			if (working && building.WorkersList.Contains(ghost) && building.workingTimeLapsed > before)
				return (building.workingTimeLapsed - before) / 0.5f;
		}
		Assert.Fail(ghost.Name + " did not work at " + building.Name);
		return 0f;
	}

	[Fact]
	public void CircusPartyMakesEveryoneHappyAndHappyWorkersWorkFasterThenItCoolsDown()
	{
		using (GameLevelFixture.Game())
		{
			List<BaseCharacter> ghosts = Ghosts();
			Theatre circus = Built<Theatre>(BaseBuilding.BuildingId.circus);
			Building sawmill = GameObject.Find("Sawmill").GetComponent<Building>();
			PutToWork(ghosts[0], sawmill.gameObject);
			// The rates are compared to one decimal place.
			Assert.Equal(1f, WorkRate(sawmill, ghosts[0]), 1);
			Give(Products.ProductTypes.Food, 10);
			Give(Products.ProductTypes.Gold, 20);

			LookAt(circus.gameObject);
			ClickObject(circus.gameObject);
			Assert.True(BuildingsGUI.isOpenMenu(BuildingsGUI.OpenMenuItems.Mana));
			string party = "tooltip \"" + Theatre.GetLocalizationString(Theatre.PartyType.Party1);
			// The party costs all 10 food and 20 gold and makes every ghost happy at once.
			ClickButton("", party);
			Assert.Equal(0, Count(Products.ProductTypes.Food));
			Assert.Equal(0, Count(Products.ProductTypes.Gold));
			Assert.All(ghosts, ghost => Assert.True(ghost.happiness.isHappy));
			Assert.True(circus.character.meshs[0].renderer.enabled);
			ClickButton(Close);
			// A happy worker triples the sawmill's rate from 1 to 3.
			Assert.Equal(3f, WorkRate(sawmill, ghosts[0]), 1);

			// Over after its 30 seconds; the circus cools down 30 more.
			EngineHost.RunSeconds(30f);
			Assert.All(ghosts, ghost => Assert.False(ghost.happiness.isHappy));
			Assert.False(circus.character.meshs[0].renderer.enabled);
			Give(Products.ProductTypes.Food, 10);
			Give(Products.ProductTypes.Gold, 20);
			ClickObject(circus.gameObject);
			EngineHost.RunFrame();
			// During the cooldown the party button is drawn disabled even with its cost in stock.
			Assert.Contains(Lines(), line => line.Contains(party) && line.Contains("disabled"));
			EngineHost.RunSeconds(30f);
			// Thirty more seconds re-enable it.
			Assert.Contains(Lines(), line => line.Contains(party) && line.EndsWith("enabled depth 20"));
		}
	}

	[Fact]
	public void GodHandOnABuildingCostsManaAndSpeedsItsWorkForAWhile()
	{
		using (GameLevelFixture.Game())
		{
			List<BaseCharacter> ghosts = Ghosts();
			Building sawmill = GameObject.Find("Sawmill").GetComponent<Building>();
			PutToWork(ghosts[0], sawmill.gameObject);
			Assert.Equal(1f, WorkRate(sawmill, ghosts[0]), 1);

			new TutorialCast().StartEvent(null);
			// The tutorial makes the god-hand button available; clicking it arms the spell for the
			// next building clicked.
			ClickButton(null, "image \"godHandOff\"");
			Assert.True(GameVars.Instance.isGodHand);
			LookAt(sawmill.gameObject);
			ClickObject(sawmill.gameObject);
			// Casting on the sawmill costs mana, and the rate then doubles from 1 to 2 while the
			// spell lasts.
			Assert.Equal(200, Count(Products.ProductTypes.Mana));
			Assert.Equal(2f, WorkRate(sawmill, ghosts[0]), 1);
			// The save keeps the spell as its type and the time it has left.
			Assert.Equal(new[] { "0:" + sawmill.magicList[0].lifeTime }, new ObjectSerializable.SerializableBuilding(sawmill).magics);
			EngineHost.RunSeconds(15f);
			// After 15 seconds the spell has expired: the speed-up is back to 1 and the list is
			// empty.
			Assert.Equal(1f, sawmill.magicWorkSpeedUp);
			Assert.Empty(sawmill.magicList);
		}
	}

	[Fact]
	public void WorkersCollectTheLootAndTheTreasureTheirArtifactsAreLearnedAndTheTreasureCounted()
	{
		using (GameLevelFixture.Game())
		{
			List<BaseCharacter> ghosts = Ghosts();
			GameObject loot = GameObject.Find("Loot");
			GameObject treasure = GameObject.Find("Treasure");
			PutToWork(ghosts[0], loot);
			PutToWork(ghosts[1], treasure);
			// The treasure's tutorial stops the game until it is closed.
			ClickButton(Close);
			Assert.False(GamePause.isPause);
			// This waits up to 120 seconds for both objects to be destroyed, which marks their
			// collection finished.
			for (int s = 0; s < 120 && (loot != null || treasure != null); s++)
				EngineHost.RunSeconds(1f);
			Assert.True(loot == null && treasure == null, "the loot or the treasure is left");
			// The extra 30 seconds let the workers carry the goods to the warehouse before the
			// stock is checked.
			EngineHost.RunSeconds(30f);

			Assert.Equal(5, Count(Products.ProductTypes.Wood));
			Assert.Equal(3, Count(Products.ProductTypes.Ore));
			Assert.Equal(40, Count(Products.ProductTypes.Gold));
			Assert.Equal(5, Count(Products.ProductTypes.Crystals));
			Assert.True(GameVars.Instance.artifacts.IsLearned(Artifacts.ArtifactTypes.ToxicWaste));
			Assert.True(GameVars.Instance.artifacts.IsLearned(Artifacts.ArtifactTypes.GoldenScarab));
			Assert.Equal(1, GameVars.Instance.treasureFinded);
		}
	}

	[Fact]
	public void HiddenBonusFoundInTheOpenedZoneShowsItsWindowAndCounts()
	{
		using (GameLevelFixture.Game())
		{
			GameObject scroll = GameObject.Find("HiddenScroll");
			// The zone opens when its blockage is cleared, as its workers clear it.
			GameObject.Find("Blockage").GetComponent<RepairBuilding>().CompleteRepair();
			// The frames give the zone time to switch on its objects, such as the scroll's
			// collider, before the click.
			EngineHost.RunFrames(3);
			LookAt(scroll);
			ClickObject(scroll);
			EngineHost.RunFrame();
			Assert.Contains(Lines(), line => line.Contains("image \"bonusScroll\""));
			ClickButton(Close);
			// Clicking the found scroll counts it once and removes it from the scene.
			Assert.Equal(1, Bonuses._bonuses[0].amount);
			Assert.True(scroll == null);
		}
	}
}
