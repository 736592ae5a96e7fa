/*
 * The game level's quests: the list GameEventController runs, one quest after another (each waits
 * for the one before it and its own delay, then its button shows on the left for the player to
 * open and accept), the creatures and places the quests use, and the cards that introduce the
 * quest characters. The quest creatures and places lie around the town, past the screen at the
 * start, most of them on the hidden layer until their quest shows them.
 */
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public static partial class GameLevel
{
	private static void BuildQuestList(GameObjectsDictionary links, GameEventController controller)
	{
		// The quest buttons in a column under the goods bar; the quest window in the middle, its
		// button at the bottom.
		controller.buttonRect = new Rect(0.01f, 0.06f, 0.06f, 0.06f);
		controller.mainQuestWindow = new Vector4(0.25f, 0.15f, 0.25f, 0.5f);
		controller.closeButtonSize = new Vector3(0.25f, 0.15f, 0.1f);

		var cards = LevelParts.Add<CharacterGui>("CharacterGui", null);
		cards.backGround = LevelParts.Tex("cardBack");
		cards.cards = new List<CharacterGui.CharacterCard>();
		foreach (Characters character in System.Enum.GetValues(typeof(Characters)))
			cards.cards.Add(new CharacterGui.CharacterCard { character = character, texture = LevelParts.Tex("card" + character) });

		var parent = LevelParts.Make("QuestObjects", null);
		var list = new List<GameEvent>();

		list.Add(Tutorial("TutorialGather"));
		list.Add(Tutorial("TutorialWork"));
		list.Add(Quest("QuestEvent_GatherWood2", Achievements.AchievementType.AchRes, Reward(Products.ProductTypes.Gold, 50), Reward(Products.ProductTypes.Food, 30)));
		list.Add(Tutorial("QuestEvent_ResTutorial"));
		list.Add(Quest("QuestEvent_Gather30Wood", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 30)));
		list.Add(Quest("QuestEvent_House1upgrade2", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 50)));
		list.Add(Quest("QuestEvent_BuildHouse3", Achievements.AchievementType.AchBld, Reward(Products.ProductTypes.Gold, 40), Reward(Products.ProductTypes.Wood, 20)));
		list[list.Count - 1].objectsForEvent.Add(links.buildingMenuItems.Find(item => item.objectToBuild != null && item.completeBuildingId == BaseBuilding.BuildingId.house3).objectToBuild.gameObject);
		list.Add(Tutorial("TutorialHunger"));
		list.Add(Quest("QuestEvent_Gather10Ore", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 30)));
		list.Add(Quest("QuestEvent_Upgrade1Farm1", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 40), Reward(Products.ProductTypes.Food, 20)));
		list.Add(Reads(Quest("QuestEvent_BuildHouse4", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 40)), GameObject.Find("House4Site")));
		list.Add(Quest("QuestEvent_Upgrade2Houses", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)));
		list.Add(Reads(Quest("QuestEvent_blokage1", Achievements.AchievementType.AchLoc, Reward(Products.ProductTypes.Gold, 50)), GameObject.Find("Blockage")));
		list.Add(Reads(Quest("QeustEvent_BuildSawmill2", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 50)), GameObject.Find("Sawmill2Site")));
		list.Add(Quest("QuestEvent_Sawmill1upgrade2", Achievements.AchievementType.None, Reward(Products.ProductTypes.Wood, 40)));
		list.Add(Quest("Questevent_Gather20Ore", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 40)));
		list.Add(Reads(Quest("QuestEvent_BuildMine1", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 50)), GameObject.Find("Mine1Site")));
		list.Add(Reads(Quest("QuestEvent_BuildMine2", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 50)), GameObject.Find("Mine2Site")));
		list.Add(Quest("QuestEvent_mine1upgrade2", Achievements.AchievementType.None, Reward(Products.ProductTypes.Ore, 30)));
		list.Add(Quest("QuestEvent_WarehouseUpgrade2", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 50)));
		var kitchen = GameObject.Find("KitchenSite");
		list.Add(Reads(Quest("QuestEvent_BuildKitchen", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 50)), kitchen));
		list.Add(Reads(Quest("QuestEvent_CookPurplePeek", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 40)), kitchen));
		list.Add(Quest("QuestEvent_Cooking", Achievements.AchievementType.AchCook, Reward(Products.ProductTypes.Gold, 60), Reward(Products.ProductTypes.Food, 20)));
		list.Add(Reads(Quest("QuestEvent_buildSouvenirShop", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 30)), GameObject.Find("SouvenirShopSite")));
		list[list.Count - 1].isAutoComplete = true;
		list.Add(Quest("QuestEvent_WoodSouvenirs", Achievements.AchievementType.AchSvnr, Reward(Products.ProductTypes.Gold, 80)));
		list.Add(Quest("QuestEvent_LearnBridge", Achievements.AchievementType.AchTech, Reward(Products.ProductTypes.Gold, 60)));
		list.Add(Reads(Quest("QuestEvent_BuildBridge", Achievements.AchievementType.AchRpr, Reward(Products.ProductTypes.Gold, 60)), GameObject.Find("Bridge1")));
		// The laboratory's and the workshop's upgrade quests mark one slot, where both stand: the
		// workshop is bought before the laboratory's upgrades and upgraded after them, once the
		// laboratory's item is done and gone, so that each mark lands on its building.
		list.Add(Quest("QuestEvent_GeneratorPreps", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)));
		list.Add(Quest("QuestEvent_LaboratoryUpgrade2", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)));
		list.Add(Quest("QuestEvent_Bridgebuilding2lvl", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)));
		list.Add(Reads(Quest("QuestEvent_BuildBridge2", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 80)), GameObject.Find("Bridge2")));
		// The warehouse's last upgrade is counted on the last warehouse standing: it comes before the
		// storehouses.
		list.Add(Quest("QuestEvent_WarehouseUpgrade3", Achievements.AchievementType.None, Reward(Products.ProductTypes.Wood, 60), Reward(Products.ProductTypes.Ore, 30)));
		list.Add(Reads(Quest("QuestEvent_BuildStoreHouse3", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 50)), GameObject.Find("Storehouse3Site")));
		list.Add(Reads(Quest("QuestEvent_Storehouse4", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 30)), GameObject.Find("Storehouse4Site")));
		list[list.Count - 1].isAutoComplete = true;
		list.Add(Quest("QuestEvent_LaboratoryUpgrade3", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 100)));
		list.Add(Quest("QuestEvent_WorkshopUpgrade2", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)));
		list.Add(Quest("QuestEvent_TradePost2", Achievements.AchievementType.AchTrade, Reward(Products.ProductTypes.Gold, 60)));
		list.Add(Tutorial("TutorialCast"));

		list.Add(Quest("QuestEvent_HelpMermaid", Achievements.AchievementType.AchCast, Reward(Products.ProductTypes.Gold, 80), Reward(Products.ProductTypes.Crystals, 5)));
		var mermaid = LevelParts.Model("Mermaid", parent.transform, Ground(1150f, 620f));
		LevelParts.Box(mermaid, new Vector3(50f, 70f, 50f), new Vector3(0f, 35f, 0f)).enabled = false;
		mermaid.AddComponent<Mermaid>();
		list[list.Count - 1].objectsForEvent.Add(mermaid);
		list[list.Count - 1].objectsForEvent.Add(LevelParts.Make("MermaidPlace", parent.transform, Ground(1300f, 700f)));
		list.Add(Reads(Quest("QuestEvent_TPMermaid", Achievements.AchievementType.None, Reward(Products.ProductTypes.Crystals, 5)), list[list.Count - 1].objectsForEvent.ToArray()));
		list.Add(Quest("QuestEvent_ManageneratorUpgrade2", Achievements.AchievementType.AchMana, Reward(Products.ProductTypes.Gold, 60)));
		list.Add(Quest("QuestEvent_GatherCrystals", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 80)));
		list.Add(Reads(Quest("QuestEvent_BuildCircus", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)), GameObject.Find("CircusSite")));

		list.Add(Quest("QuestEvent_Party1", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 50)));
		int party = list.Count - 1;

		// The hotel's guests ask for a party again and again from the first party on, beside the
		// quests that follow it.
		var hotel = Quest("QuestEventRep_Party", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 0));
		hotel.hotelQuest = true;
		hotel.timeoutDurationElapsed = 60f;
		hotel.commentIds.numType = 2;
		hotel.commentIds._typeParty = Theatre.PartyType.Party1;
		list.Add(hotel);

		list.Add(Quest("QuestEvent_Sheep", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 100)));
		list[list.Count - 1].eventDependence = new List<int> { party };
		var sheep = LevelParts.Model("Sheep", parent.transform, Ground(1150f, 160f));
		LevelParts.Box(sheep, new Vector3(50f, 40f, 30f), new Vector3(0f, 20f, 0f));
		sheep.AddComponent<ClickableObject>();
		sheep.layer = HiddenLayer;
		list[list.Count - 1].objectsForEvent.Add(sheep);
		list[list.Count - 1].objectsForEvent.Add(LevelParts.Model("SheepHome", parent.transform, Ground(1300f, 110f)));

		list.Add(Quest("QuestEvent_MonksFirst", Achievements.AchievementType.AchDef, Reward(Products.ProductTypes.Gold, 60)));

		list.Add(Quest("QuestEvent_Lepra", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 100)));
		list[list.Count - 1].objectsForEvent.Add(LeprechaunPrefab());
		foreach (var spot in new[] { new Vector2(1120f, 380f), new Vector2(1250f, 300f), new Vector2(1400f, 380f), new Vector2(1250f, 460f) })
			list[list.Count - 1].objectsForEvent.Add(LevelParts.Make("LeprechaunSpot", parent.transform, Ground(spot.x, spot.y)));
		list.Add(Reads(Quest("QuestEvent_LepraComix", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 50)), Hidden("MiniGame", parent, 1250f, 380f)));
		list.Add(Quest("QuestEvent_Gather5Honey", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)));
		list.Add(Quest("QuestEvent_SweetSteaks", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 80)));

		list.Add(Quest("QuestEvent_RepairGolem", Achievements.AchievementType.AchGolem, Reward(Products.ProductTypes.Ore, 30)));
		list[list.Count - 1].objectsForEvent.Add(LevelParts.Model("GolemRubble", parent.transform, Ground(1400f, 580f)));
		list[list.Count - 1].objectsForEvent.Add(Golem(parent.transform, Ground(1380f, 560f)));
		var area = LevelParts.Make("GolemArea", parent.transform, Ground(1380f, 560f));
		area.layer = HiddenLayer;
		var areaBox = LevelParts.Box(area, new Vector3(300f, 10f, 300f), Vector3.zero);
		list[list.Count - 1].objectsForEvent.Add(area);
		TagNodes(links.PathfindingSystem, new Bounds(area.transform.position + areaBox.center, areaBox.size), 1);

		// The cave where the golem's stone lies, with the marks of what is to be found.
		var cave = Search(parent, "Cave", 1450f, -200f, new Loot { Product = new Products.ProductItem(Products.ProductTypes.Ore, 5), HarvestTime = 6f, artifactItem = Artifacts.ArtifactTypes.GolemStone });
		list.Add(Reads(Quest("QuestEvent_SearchCaves", Achievements.AchievementType.AchScout, Reward(Products.ProductTypes.Gold, 100)), cave,
			LevelParts.Model("CaveEntrance", cave.transform, new Vector3(-50f, 0f, 0f)), LevelParts.Model("MinerHelmetMark", cave.transform, new Vector3(-20f, 70f, 0f)), LevelParts.Model("GolemStoneMark", cave.transform, new Vector3(20f, 70f, 0f))));
		ChangeLayerRecursive.ChangeLayer(cave, HiddenLayer, false);

		// The extrasensory tells of the cat at the altar while the quest waits for the player; the
		// mummy and her tomb show with the quest, and the nephrite cat lies in the tomb.
		list.Add(Quest("QuestEvent_FindCat", Achievements.AchievementType.AchEsper, Reward(Products.ProductTypes.Gold, 120)));
		list[list.Count - 1].extrasensoryQuest = true;
		foreach (string part in new[] { "Mummy", "MummyTomb", "TombStone1", "TombStone2" })
		{
			float x = 1150f + 60f * list[list.Count - 1].objectsForEvent.Count;
			var look = part == "MummyTomb" ? Search(parent, part, x, -60f, new Loot { Product = new Products.ProductItem(Products.ProductTypes.Gold, 20), HarvestTime = 6f, artifactItem = Artifacts.ArtifactTypes.NephriteCat }) : LevelParts.Model(part, parent.transform, Ground(x, -60f));
			ChangeLayerRecursive.ChangeLayer(look, HiddenLayer, false);
			list[list.Count - 1].objectsForEvent.Add(look);
		}
		list.Add(Reads(Quest("QuestEvent_FindDoll", Achievements.AchievementType.AchShaman, Reward(Products.ProductTypes.Gold, 120)), Hidden("Shaman", parent, 1250f, -150f)));

		list.Add(Tutorial("TutorialDecoration"));
		list.Add(Reads(Quest("QuestEvent_BuildHotel", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)), GameObject.Find("HotelSite")));
		list.Add(Quest("QuestEvent_HotelUpgrade2", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 80)));
		list.Add(Quest("QuestEvent_GatherMossSoap", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 80)));
		var trapeze = LevelParts.Model("Trapeze", parent.transform, Ground(560f, 860f));
		LevelParts.Box(trapeze, new Vector3(60f, 80f, 20f), new Vector3(0f, 40f, 0f));
		list.Add(Reads(Quest("QuestEvent_Xplode", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)), trapeze));
		list.Add(Reads(Quest("QuestEvent_ClearSwamp", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 80)), GameObject.Find("Swamp")));
		list.Add(Reads(Quest("QuestEvent_FindConrad", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 100)), GameObject.Find("ConradRubble")));
		list.Add(Quest("QuestEvent_KitchenUpgrade2", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)));
		list.Add(Reads(Quest("QuestEvent_CookFamilyDinners", Achievements.AchievementType.AchFood, Reward(Products.ProductTypes.Gold, 120)), Hidden("Poodle", parent, 665f, 705f)));
		list.Add(Quest("QuestEvent_SouvenirUpgrade2", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)));
		list.Add(Quest("QuestEvent_MakeStoneSouvenirs", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 100)));
		list.Add(Quest("QuestEvent_CircusUpgrade2", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 80)));
		list.Add(Reads(Quest("QuestEvent_BuildSecondFarm", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 40)), GameObject.Find("Farm2Site")));
		list[list.Count - 1].isAutoComplete = true;
		list.Add(Reads(Quest("QuestEvent_FarmEyeberries", Achievements.AchievementType.AchWitch, Reward(Products.ProductTypes.Gold, 120)), Hidden("Witch", parent, 700f, -300f), Hidden("WitchHouse", parent, 800f, -300f)));
		// The dwarves' counter stands in the way until their mead is cooked; then the inn shows.
		var counter = LevelParts.Model("DwarvenCounter", parent.transform, Ground(900f, -250f));
		counter.layer = BuildingLayer;
		LevelParts.Box(counter, new Vector3(100f, 50f, 60f), new Vector3(0f, 25f, 0f));
		list.Add(Reads(Quest("QuestEvent_CookNorthMeads", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)), counter, Hidden("Inn", parent, 1000f, -250f)));
		list[list.Count - 1].isAutoComplete = true;
		list.Add(Quest("QuestEvent_GatherOre3", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 80)));
		list.Add(Reads(Quest("QuestEvent_BuildStorehouse5", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)), GameObject.Find("Storehouse5Site")));
		list.Add(Reads(Quest("QuestEvent_Storehouse6", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)), GameObject.Find("Storehouse6Site")));
		list.Add(Reads(Quest("QuestEvent_BuildHouse5", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)), GameObject.Find("House5Site")));
		list.Add(Reads(Quest("QuestEvent_BuildHouse6", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 60)), GameObject.Find("House6Site")));
		list.Add(Quest("QuestEvent_HousesUpgrade3", Achievements.AchievementType.AchPop, Reward(Products.ProductTypes.Gold, 120)));
		list.Add(Quest("QuestEvent_KitchenUpgrade3", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 100)));
		list.Add(Quest("QuestEvent_ManageneratorUpgrade3", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 100)));
		list.Add(Quest("QuestEvent_HotelUpgrade3", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 100)));
		list.Add(Quest("QuestEvent_SouvenirShop3", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 100)));
		list.Add(Quest("QuestEvent_CrystalSouvenirs", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 150)));
		list.Add(Quest("QuestEvent_CircusUpgrade3", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 100)));
		list.Add(Quest("QuestEvent_CircusShow", Achievements.AchievementType.AchFinal, Reward(Products.ProductTypes.Gold, 200)));

		for (int i = 1; i < list.Count; i++)
		{
			if (list[i].eventDependence.Count == 0)
				list[i].eventDependence.Add(i - 1);
		}
		controller.EventsList = list;

		// The quests' creatures and places that stay in the level: a save keeps where they stand and
		// whether they show.
		links.SaveObject = new List<GameObject>();
		foreach (string name in new[] { "Mermaid", "MermaidPlace", "Sheep", "Golem", "Mummy", "TombStone1", "TombStone2", "Shaman", "Witch", "WitchHouse", "Poodle", "DwarvenCounter", "Inn", "MiniGame" })
			links.SaveObject.Add(GameObject.Find(name));

		var esper = LevelParts.Model("Esper", parent.transform, Ground(1450f, 120f));
		LevelParts.Box(esper, new Vector3(40f, 80f, 40f), new Vector3(0f, 40f, 0f));
		esper.AddComponent<Altar>();
		esper.AddComponent<ExtrasensoryAltar>().timeToShowExtrasensoryMan = 10f;
		esper.AddComponent<Extrasensory>();

		// The mummy's cat runs off from her tomb as the game starts.
		var cat = LevelParts.Model("Cat", parent.transform, Ground(1200f, -20f));
		var catController = cat.AddComponent<CharacterController>();
		catController.height = 20f;
		catController.radius = 10f;
		catController.center = new Vector3(0f, 10f, 0f);
		cat.AddComponent<Seeker>();
		var catWalk = cat.AddComponent<AStarAI>();
		catWalk.speed = 7500f;
		catWalk.targetPosition = Ground(1480f, 700f);
		cat.AddComponent<Cat>();
	}

	private const int HiddenLayer = 11;

	/// <summary>
	/// A quest the player opens and accepts from its button; the key of its name and text follows
	/// its class, as do its button's icon and a fixed id that finds it in a save.
	/// </summary>
	private static GameEvent Quest(string script, Achievements.AchievementType achievement, params Products.ProductItem[] reward)
	{
		var quest = new GameEvent();
		quest.GUID = script;
		quest.name = "ids_" + script;
		quest.description = "ids_" + script + "B";
		quest.comment = string.Empty;
		quest.Script = new Object();
		quest.Script.name = script;
		quest.timeoutDurationElapsed = 3f;
		quest.showInGUI = true;
		quest.achievementType = achievement;
		quest.rewardProducts = new List<Products.ProductItem>(reward);
		quest.bonusRewardProducts = new List<Products.ProductItem>();
		quest.arrowPointGameObject = new List<GameObject>();
		quest.commentIds = new GameEvent.DataCommentIds();
		quest.iconFaceTexture = LevelParts.Tex("questIcon" + script);
		quest.characterTexture = LevelParts.Tex("questCharacter");
		return quest;
	}

	/// <summary>
	/// A tutorial: accepted like a quest, it shows its lesson and is done, with no reward to take.
	/// </summary>
	private static GameEvent Tutorial(string script)
	{
		var tutorial = Quest(script, Achievements.AchievementType.None);
		tutorial.isAutoComplete = true;
		return tutorial;
	}

	/// <summary>
	/// The quest, with the level's objects its script reads, in the order it reads them.
	/// </summary>
	private static GameEvent Reads(GameEvent quest, params GameObject[] objects)
	{
		quest.objectsForEvent.AddRange(objects);
		return quest;
	}

	/// <summary>
	/// A look that waits on the hidden layer until its quest shows it.
	/// </summary>
	private static GameObject Hidden(string name, GameObject parent, float x, float y)
	{
		var look = LevelParts.Model(name, parent.transform, Ground(x, y));
		look.layer = HiddenLayer;
		return look;
	}

	/// <summary>
	/// A place its quest shows on layer 9, where workers search out what it holds, in turn.
	/// </summary>
	private static GameObject Search(GameObject parent, string objectName, float x, float y, params Loot[] loot)
	{
		var place = MakeBuilding<LootBuilding>(parent, objectName, objectName.ToLower(), BaseBuilding.BuildingId.warehouse, BaseBuilding.BuildingType.Loot, x, y, new Vector3(80f, 50f, 60f), 1);
		place.workAnimation = CharacterVars.Animations.brake;
		place.loot = new List<Loot>(loot);
		return place.gameObject;
	}

	private static Products.ProductItem Reward(Products.ProductTypes type, int amount)
	{
		return new Products.ProductItem(type, amount);
	}

	/// <summary>
	/// The leprechaun the quest brings: click him before he calls a wave of thieves.
	/// </summary>
	private static GameObject LeprechaunPrefab()
	{
		var go = LevelParts.Prefab("Leprechaun");
		go.layer = CharacterLayer;
		LevelParts.Box(go, new Vector3(40f, 60f, 40f), new Vector3(0f, 30f, 0f));
		go.AddComponent<Leprechaun>().animationObject = Animated(go, Clip("idle", 2f, WrapMode.Loop));
		var quest = go.AddComponent<CharacterLepreQuest>();
		quest.HP = 3;
		quest.time = 15f;
		return go;
	}

	/// <summary>
	/// The broken golem: the quest stands him up, then he walks about his area.
	/// </summary>
	private static GameObject Golem(Transform parent, Vector3 position)
	{
		var go = LevelParts.Make("Golem", parent, position);
		LevelParts.Box(go, new Vector3(80f, 100f, 80f), new Vector3(0f, 50f, 0f));
		go.AddComponent<ClickableObject>();
		go.AddComponent<Seeker>();
		go.AddComponent<GolemReviving>().animationObject = Animated(go, Clip("standup", 2f, WrapMode.Once), Clip("idle", 2f, WrapMode.Loop), Clip("walk", 1.2f, WrapMode.Loop));
		return go;
	}

	/// <summary>
	/// Gives the grid's nodes within the bounds the tag after every scan (a scan clears tags).
	/// </summary>
	private static void TagNodes(AstarPath astar, Bounds bounds, int tag)
	{
		astar.ScanCompleteEvent += delegate
		{
			var grid = astar.graphs[0] as GridGraph;
			foreach (Node node in grid.GetNodesInArea(bounds))
				node.tags = tag;
		};
	}
}
