/*
 * The game level's quests: the list GameEventController runs, one quest after another (each waits
 * for the one before it and its own delay, then its button shows on the left for the player to
 * open and accept), the creatures and places the quests use, and the cards that introduce the
 * quest characters. The quest creatures stand right of the town, past the screen at the start.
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
		list.Add(Quest("QuestEvent_House1upgrade2", Achievements.AchievementType.None, Reward(Products.ProductTypes.Gold, 50)));
		list.Add(Quest("QuestEvent_BuildHouse3", Achievements.AchievementType.AchBld, Reward(Products.ProductTypes.Gold, 40), Reward(Products.ProductTypes.Wood, 20)));
		list[list.Count - 1].objectsForEvent.Add(links.buildingMenuItems.Find(item => item.objectToBuild != null && item.completeBuildingId == BaseBuilding.BuildingId.house3).objectToBuild.gameObject);
		list.Add(Tutorial("TutorialHunger"));
		list.Add(Quest("QuestEvent_LearnBridge", Achievements.AchievementType.AchTech, Reward(Products.ProductTypes.Gold, 60)));
		list.Add(Quest("QuestEvent_WarehouseUpgrade3", Achievements.AchievementType.None, Reward(Products.ProductTypes.Wood, 60), Reward(Products.ProductTypes.Ore, 30)));
		list.Add(Quest("QuestEvent_Cooking", Achievements.AchievementType.AchCook, Reward(Products.ProductTypes.Gold, 60), Reward(Products.ProductTypes.Food, 20)));
		list.Add(Quest("QuestEvent_WoodSouvenirs", Achievements.AchievementType.AchSvnr, Reward(Products.ProductTypes.Gold, 80)));
		list.Add(Tutorial("TutorialCast"));

		list.Add(Quest("QuestEvent_HelpMermaid", Achievements.AchievementType.AchCast, Reward(Products.ProductTypes.Gold, 80), Reward(Products.ProductTypes.Crystals, 5)));
		var mermaid = LevelParts.Model("Mermaid", parent.transform, Ground(1150f, 620f));
		LevelParts.Box(mermaid, new Vector3(50f, 70f, 50f), new Vector3(0f, 35f, 0f)).enabled = false;
		mermaid.AddComponent<Mermaid>();
		list[list.Count - 1].objectsForEvent.Add(mermaid);
		list[list.Count - 1].objectsForEvent.Add(LevelParts.Make("MermaidPlace", parent.transform, Ground(1300f, 700f)));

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

		list.Add(Quest("QuestEvent_RepairGolem", Achievements.AchievementType.AchGolem, Reward(Products.ProductTypes.Ore, 30)));
		list[list.Count - 1].objectsForEvent.Add(LevelParts.Model("GolemRubble", parent.transform, Ground(1400f, 580f)));
		list[list.Count - 1].objectsForEvent.Add(Golem(parent.transform, Ground(1380f, 560f)));
		var area = LevelParts.Make("GolemArea", parent.transform, Ground(1380f, 560f));
		area.layer = HiddenLayer;
		var areaBox = LevelParts.Box(area, new Vector3(300f, 10f, 300f), Vector3.zero);
		list[list.Count - 1].objectsForEvent.Add(area);
		TagNodes(links.PathfindingSystem, new Bounds(area.transform.position + areaBox.center, areaBox.size), 1);

		// The extrasensory tells of the cat at the altar while the quest waits for the player; the
		// mummy and her tomb show with the quest.
		list.Add(Quest("QuestEvent_FindCat", Achievements.AchievementType.AchEsper, Reward(Products.ProductTypes.Gold, 120)));
		list[list.Count - 1].extrasensoryQuest = true;
		foreach (string part in new[] { "Mummy", "MummyTomb", "TombStone1", "TombStone2" })
		{
			var look = LevelParts.Model(part, parent.transform, Ground(1150f + 60f * list[list.Count - 1].objectsForEvent.Count, -60f));
			look.layer = HiddenLayer;
			list[list.Count - 1].objectsForEvent.Add(look);
		}

		list.Add(Tutorial("TutorialDecoration"));

		for (int i = 1; i < list.Count; i++)
		{
			if (list[i].eventDependence.Count == 0)
				list[i].eventDependence.Add(i - 1);
		}
		controller.EventsList = list;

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
