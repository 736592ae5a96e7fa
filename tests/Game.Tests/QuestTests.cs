using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameLevelFixture;
using static Player;

// C7 quests, C8 tutorials and C9 quest creatures: the level's quest list, as GameEventController
// runs it and a player opens, accepts and completes the quests.
public class QuestTests
{
	// Moves the camera with the arrow keys until the object is well inside the screen, then
	// points at it and clicks it.
	static void ScrollToAndClick(GameObject go)
	{
		foreach (KeyCode key in new[] { KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.DownArrow })
		{
			if (go == null || !Outside(go, key))
				continue;
			for (int i = 0; i < 100 && go != null && Outside(go, key); i++)
			{
				EngineHost.Press(key);
				EngineHost.RunFrame();
			}
			EngineHost.Release(key);
			EngineHost.RunFrames(10);
		}
		if (go == null)
			return;
		Vector3 p = Camera.main.WorldToScreenPoint(go.collider.bounds.center);
		EngineHost.SetMouse(p.x, Screen.height - p.y);
		EngineHost.RunFrames(2);
		p = Camera.main.WorldToScreenPoint(go.collider.bounds.center);
		EngineHost.Click(p.x, Screen.height - p.y);
	}

	// Whether the object lies past the screen's margin on the side the key moves toward.
	static bool Outside(GameObject go, KeyCode key)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(go.collider.bounds.center);
		switch (key)
		{
			case KeyCode.RightArrow: return p.x > Screen.width - 150f;
			case KeyCode.LeftArrow: return p.x < 150f;
			case KeyCode.UpArrow: return p.y > Screen.height - 150f;
			default: return p.y < 200f;
		}
	}

	// Accepts the quest, meets its goal, takes the reward: the reward is paid only once the goal is met.
	static void Play(string script, System.Action goal, Products.ProductTypes type, int reward)
	{
		GameEvent quest = Reach(script);
		Open(quest, "ids_questAccept");
		EngineHost.RunFrames(2);
		CloseDialogs();
		Assert.False(quest.isPreComplete, script + " is done before its goal");
		goal();
		EngineHost.RunFrames(2);
		Assert.True(quest.isPreComplete, script + " missed its goal");
		CloseDialogs();
		GameVars.Instance.products.RemoveProduct(new Products.ProductItem(type, Count(type)));
		Open(quest, "ids_questComplete");
		CloseDialogs();
		Assert.True(quest.isComplete, script);
		Assert.Equal(reward, Count(type));
	}

	[Fact]
	public void EachKindOfQuestCountsItsGoalAndPaysItsReward()
	{
		using (GameLevelFixture game = GameLevelFixture.Game())
		{
			Play("QuestEvent_GatherWood2", () => Give(Products.ProductTypes.Wood, 15), Products.ProductTypes.Gold, 50);
			Play("QuestEvent_House1upgrade2", () =>
			{
				SystemVars.Instance.BuildingList.Find(b => b.buildingId == BaseBuilding.BuildingId.house2).LevelUp();
				EngineHost.RunSeconds(16f);
			}, Products.ProductTypes.Gold, 50);
			GameObject site = Quests.Find(q => q.Script.name == "QuestEvent_BuildHouse3").objectsForEvent[0];
			Play("QuestEvent_BuildHouse3", () =>
			{
				Assert.Equal(site, ((QuestObjectArrow)Object.FindObjectOfType(typeof(QuestObjectArrow))).target);
				site.GetComponent<RepairBuilding>().CompleteRepair();
			}, Products.ProductTypes.Gold, 40);
			Assert.Null(Object.FindObjectOfType(typeof(QuestObjectArrow)));
			Play("QuestEvent_Cooking", () =>
			{
				for (int i = 0; i < 3; i++)
					Give(Products.ProductTypes.PurplePeek, 1);
			}, Products.ProductTypes.Gold, 60);
			Play("QuestEvent_WoodSouvenirs", () =>
			{
				for (int i = 0; i < 3; i++)
					GameVars.Instance.souvenirs.AddItem(Souvenir.SouvenirItem.Wood, 1);
			}, Products.ProductTypes.Gold, 80);
			Assert.Equal(0, GameVars.Instance.souvenirs.GetItemCount(Souvenir.SouvenirItem.Wood));
			Play("QuestEvent_LearnBridge", () => GameVars.Instance.technology.LearnTechnology(Technology.TechnologyType.Bridgebuilding), Products.ProductTypes.Gold, 60);
			Play("QuestEvent_WarehouseUpgrade3", () =>
			{
				BaseBuilding warehouse = GameObjectsDictionaryLinks.Links.TownCenter.transform.parent.Find("Warehouse").GetComponent<BaseBuilding>();
				warehouse.LevelUp();
				EngineHost.RunSeconds(21f);
				warehouse.LevelUp();
				EngineHost.RunSeconds(41f);
			}, Products.ProductTypes.Ore, 30);
			Play("QuestEvent_Party1", () => GameVars.Instance.InvokePartyEvent(Theatre.PartyType.Party1), Products.ProductTypes.Gold, 50);

			// The hotel quest wants a party of its kind, pays by the kind, then comes back for another;
			// a save made while its button shows brings the button back with the game.
			EngineHost.RunSeconds(60f);
			GameSerialization.SaveAll();
			game.LoadGame();
			GameEvent hotel = Quests.Find(q => q.hotelQuest);
			EngineHost.RunFrames(2);
			Open(hotel, "ids_questAccept");
			EngineHost.RunFrames(2);
			GameVars.Instance.InvokePartyEvent(Theatre.PartyType.Party1);
			EngineHost.RunFrames(2);
			GameVars.Instance.products.RemoveProduct(new Products.ProductItem(Products.ProductTypes.Gold, Count(Products.ProductTypes.Gold)));
			Open(hotel, "ids_questComplete");
			Assert.Equal(10, Count(Products.ProductTypes.Gold));
			Assert.False(hotel.isComplete || hotel.isOn);
			Assert.NotEqual(Theatre.PartyType.Party1, hotel.commentIds._typeParty);
			EngineHost.RunSeconds(60f);
			Assert.Contains(hotel, GameObjectsDictionaryLinks.Links.gameEventController.activeGameEvents);

			// The poodle who asked for the family dinners leaves once they are cooked.
			GameObject poodle = Quests.Find(q => q.Script.name == "QuestEvent_CookFamilyDinners").objectsForEvent[0];
			Play("QuestEvent_CookFamilyDinners", () => Give(Products.ProductTypes.FamilyDinner, 6), Products.ProductTypes.Gold, 120);
			Assert.Equal(11, poodle.layer);

			// A quest that pays as its goal is met completes by itself: the reward comes once.
			GameEvent farm = Reach("QuestEvent_BuildSecondFarm");
			Open(farm, "ids_questAccept");
			EngineHost.RunFrames(2);
			CloseDialogs();
			GameVars.Instance.products.RemoveProduct(new Products.ProductItem(Products.ProductTypes.Gold, Count(Products.ProductTypes.Gold)));
			farm.objectsForEvent[0].GetComponent<RepairBuilding>().CompleteRepair();
			EngineHost.RunFrames(3);
			Assert.True(farm.isComplete);
			Assert.Equal(40, Count(Products.ProductTypes.Gold));
		}
	}

	[Fact]
	public void TheFirstQuestsComeInTurnAndTheTutorialsTeach()
	{
		using (GameLevelFixture.Game())
		{
			Assert.Empty(GameObjectsDictionaryLinks.Links.gameEventController.activeGameEvents);
			EngineHost.RunSeconds(3f);
			GameEvent lesson = Quests[0];
			Assert.Equal(new[] { lesson }, GameObjectsDictionaryLinks.Links.gameEventController.activeGameEvents);

			// A tutorial taken shows its lesson with its picture, the game paused until it is closed.
			Open(lesson, "ids_questAccept");
			EngineHost.RunFrames(2);
			Assert.True(lesson.isComplete);
			Assert.True(GamePause.isPause);
			Assert.Equal(LocalizationVars.Instance.localizationStory.GetString("ids_tutorialquest"), DialogStructure.dialogList[0].text);
			Assert.Equal("screens/arrow", DialogStructure.dialogList[0].picPath);
			CloseDialogs();
			Assert.False(GamePause.isPause);

			// The next one waits for it, then its delay.
			GameEvent work = Quests[1];
			Assert.DoesNotContain(work, GameObjectsDictionaryLinks.Links.gameEventController.activeGameEvents);
			EngineHost.RunSeconds(3f);
			Assert.Contains(work, GameObjectsDictionaryLinks.Links.gameEventController.activeGameEvents);

			// The warehouse lesson comes once there is gold or food, and unlocks its button.
			GameEvent warehouse = Reach("QuestEvent_ResTutorial");
			Open(warehouse, "ids_questAccept");
			EngineHost.RunFrames(2);
			Assert.False(warehouse.isComplete);
			Assert.False(InGameGUI.activeObjects[0]);
			Give(Products.ProductTypes.Gold, 10);
			EngineHost.RunFrames(2);
			Assert.True(warehouse.isComplete);
			Assert.True(InGameGUI.activeObjects[0]);
		}
	}

	// Every quest of the level's list in turn shows when the one before it is done, and the player
	// accepts it: its script finds what it reads in the level (a quest that reads a missing object
	// throws, which is logged, and counts as done at once).
	[Fact]
	public void EveryQuestOfTheListFindsWhatItReadsInTheLevel()
	{
		using (GameLevelFixture.Game())
		{
			List<string> errors = new List<string>();
			Application.RegisterLogCallback((text, stack, type) => { if (type != LogType.Log) errors.Add(text); });
			foreach (GameEvent quest in Quests.FindAll(q => !q.hotelQuest))
			{
				Assert.All(quest.objectsForEvent, o => Assert.True(o != null, quest.Script.name));
				Open(Reach(quest.Script.name), "ids_questAccept");
				EngineHost.RunFrames(2);
				CloseDialogs();
			}
			Assert.Empty(errors);
		}
	}

	[Fact]
	public void TheQuestCreaturesComeAliveWithTheirQuests()
	{
		using (GameLevelFixture game = GameLevelFixture.Game())
		{
			// The mummy's cat runs off at the start; the extrasensory waits unseen at his altar.
			GameObject runaway = GameObject.Find("Cat");
			Vector3 catStart = runaway.transform.position;
			GameObject esper = GameObject.Find("Esper");
			EngineHost.RunSeconds(2f);
			Assert.True(Vector3.Distance(catStart, runaway.transform.position) > 100f);
			EngineHost.RunSeconds(8f);
			Assert.True(runaway == null);
			Assert.Equal(11, esper.layer);

			// The god-hand tutorial unlocks the god hand; with it on, a click on the mermaid spends
			// the quest's mana and sends her to her place.
			Open(Reach("TutorialCast"), "ids_questAccept");
			EngineHost.RunFrames(2);
			Assert.True(InGameGUI.activeObjects[7]);
			CloseDialogs();
			GameEvent help = Reach("QuestEvent_HelpMermaid");
			Open(help, "ids_questAccept");
			EngineHost.RunFrames(2);
			CloseDialogs();
			ClickButton(null, "image \"godHandOff\"");
			GameObject mermaid = help.objectsForEvent[0];
			ScrollToAndClick(mermaid);
			EngineHost.RunFrames(2);
			Assert.Equal(200, Count(Products.ProductTypes.Mana));
			Assert.Equal(help.objectsForEvent[1].transform.position, mermaid.transform.position);
			Assert.True(help.isPreComplete);
			ClickButton(null, "image \"godHandOn\"");

			// Her next quest taken and the game loaded: the god hand on her, at her own mana cost, still
			// completes it.
			Open(Reach("QuestEvent_TPMermaid"), "ids_questAccept");
			EngineHost.RunFrames(2);
			CloseDialogs();
			GameSerialization.SaveAll();
			game.LoadGame();
			GameEvent teleport = Quests.Find(q => q.Script.name == "QuestEvent_TPMermaid");
			Give(Products.ProductTypes.Mana, 250);
			ClickButton(null, "image \"godHandOff\"");
			ScrollToAndClick(teleport.objectsForEvent[0]);
			EngineHost.RunFrames(2);
			Assert.True(teleport.isPreComplete);
			ClickButton(null, "image \"godHandOn\"");
			esper = GameObject.Find("Esper");

			// The sheep shows with her quest; the first click tells of her gold, the next ones need
			// the fake gold learned, then she goes home.
			GameEvent flutter = Reach("QuestEvent_Sheep");
			GameObject sheep = flutter.objectsForEvent[0];
			GameObject home = flutter.objectsForEvent[1];
			Vector3 homePlace = home.transform.position;
			Open(flutter, "ids_questAccept");
			EngineHost.RunFrames(2);
			CloseDialogs();
			Assert.Equal(0, sheep.layer);
			ScrollToAndClick(sheep);
			Assert.Equal(LocalizationVars.Instance.localizationStory.GetString("ids_sheepgold"), DialogStructure.dialogList[0].text);
			CloseDialogs();
			ScrollToAndClick(sheep);
			EngineHost.RunFrames(2);
			Assert.False(flutter.isPreComplete);
			GameVars.Instance.artifacts.GetArtifact(Artifacts.ArtifactTypes.FakeGold);
			ScrollToAndClick(sheep);
			EngineHost.RunFrames(2);
			Assert.True(flutter.isPreComplete);
			Assert.Equal(homePlace, sheep.transform.position);
			Assert.True(home == null);
			CloseDialogs();

			// The golem stands up when his quest is taken, then walks about his area (tag 1 nodes).
			GameEvent repair = Reach("QuestEvent_RepairGolem");
			GameObject golem = repair.objectsForEvent[1];
			Open(repair, "ids_questAccept");
			EngineHost.RunFrames(2);
			CloseDialogs();
			Assert.True(repair.isPreComplete);
			EngineHost.RunSeconds(3f);
			QuestCharacterWalkAI walk = golem.GetComponent<QuestCharacterWalkAI>();
			Assert.NotNull(walk);
			Vector3 start = golem.transform.position;
			EngineHost.RunSeconds(3f);
			Assert.True(Vector3.Distance(start, golem.transform.position) > 20f, "the golem does not walk");
			Assert.NotEmpty(walk.possibleNodes);
			Assert.All(walk.possibleNodes, n => Assert.Equal(1, n.tags));

			Shows("QuestEvent_SearchCaves");

			// The extrasensory shows at his altar while the cat's quest waits and runs; the nephrite
			// cat lies in the mummy's tomb, and a ghost sent to search it finds it; then he goes.
			GameEvent cat = Reach("QuestEvent_FindCat");
			EngineHost.RunFrames(2);
			Assert.Equal(0, esper.layer);
			Open(cat, "ids_questAccept");
			EngineHost.RunFrames(2);
			CloseDialogs();
			GameObject tomb = cat.objectsForEvent[1];
			Assert.Equal(GameLevel.BuildingLayer, tomb.layer);
			SystemVars.Instance.CharacterList[0].SetStateList(new List<ICharacter.BehaviourState> { new ICharacter.BehaviourState(typeof(Work), tomb) });
			for (int i = 0; i < 60 && !cat.isPreComplete; i++)
				EngineHost.RunSeconds(1f);
			Assert.True(GameVars.Instance.artifacts.IsLearned(Artifacts.ArtifactTypes.NephriteCat));
			CloseDialogs();
			Open(cat, "ids_questComplete");
			EngineHost.RunFrames(2);
			Assert.Equal(11, esper.layer);

			foreach (string script in new[] { "QuestEvent_FindDoll", "QuestEvent_CookFamilyDinners", "QuestEvent_FarmEyeberries" })
				Shows(script);

			// A save keeps them where they stand and shown.
			GameSerialization.SaveAll();
			game.LoadGame();
			Assert.Equal(GameLevel.CharacterLayer, GameObject.Find("Shaman").layer);
			Assert.Equal(homePlace, GameObject.Find("Sheep").transform.position);
		}
	}

	// The quest's creatures and places wait hidden until the player accepts it, then show.
	static void Shows(string script)
	{
		GameEvent quest = Reach(script);
		Assert.All(quest.objectsForEvent, o => Assert.Equal(11, o.layer));
		Open(quest, "ids_questAccept");
		EngineHost.RunFrames(2);
		CloseDialogs();
		Assert.All(quest.objectsForEvent, o => Assert.NotEqual(11, o.layer));
	}

	// The names the waves give their enemies count up from _0, one a spawned enemy.
	static void AssertCountedUp(List<GameObject> wave)
	{
		for (int i = 0; i < wave.Count; i++)
			Assert.EndsWith("_" + i, wave[i].name);
	}

	// Rounds of clicks at each enemy standing; one behind a building is clicked again as it walks on.
	static void Kill(List<GameObject> wave)
	{
		for (int round = 0; round < 10 && wave.Exists(e => e != null && e.GetComponent<BaseEnemy>().HP > 0); round++)
		{
			foreach (GameObject enemy in wave)
			{
				for (int i = 0; i < 10 && enemy != null && enemy.GetComponent<BaseEnemy>().HP > 0; i++)
					ScrollToAndClick(enemy);
			}
			EngineHost.RunSeconds(1.5f);
		}
	}

	[Fact]
	public void TheLeprechaunBringsItsWave()
	{
		using (GameLevelFixture.Game())
		{
			// The leprechaun calls five thieves (pigs, monks, knights) when not chased off in time,
			// hides while they are about, and goes for good after three clicks.
			GameEvent lepra = Reach("QuestEvent_Lepra");
			Open(lepra, "ids_questAccept");
			EngineHost.RunFrames(2);
			CloseDialogs();
			GameObject leprechaun = lepra.arrowPointGameObject[0];
			EngineHost.RunSeconds(22f);
			Assert.Equal(11, leprechaun.layer);
			List<GameObject> thieves = lepra.arrowPointGameObject.GetRange(1, lepra.arrowPointGameObject.Count - 1);
			Assert.Equal(5, thieves.Count);
			AssertCountedUp(thieves);
			Assert.Contains(thieves, t => t.GetComponent<Knight>() != null);
			Kill(thieves);
			Assert.Equal(GameLevel.CharacterLayer, leprechaun.layer);
			for (int i = 0; i < 3; i++)
				ScrollToAndClick(leprechaun);
			EngineHost.RunFrames(2);
			Assert.True(leprechaun == null);
			Assert.True(lepra.isPreComplete);
		}
	}
}
