using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameLevelFixture;
using static Player;

// C1-C6: the ghosts (arrival, drag, wandering, paths, the god hand) and the enemies the quests
// bring, in the game level as a player meets them.
public class CharacterTests
{
	/// <summary>
	/// Read anew at each use, so counts after a run include characters that arrived during it.
	/// </summary>
	static List<BaseCharacter> Ghosts
	{
		get { return SystemVars.Instance.CharacterList; }
	}

	// On the screen and not under the HUD.
	static bool Visible(GameObject go)
	{
		// The rectangle's centre must lie strictly inside the screen and outside every
		// InGameGUI.NoActive rectangle; a centre at x = 0 already fails.
		Vector2 c = go.GetRectangle().center;
		return c.x > 0f && c.x < Screen.width && c.y > 0f && c.y < Screen.height && !InGameGUI.NoActive.Any(r => r.Contains(c));
	}

	static Vector3 Town
	{
		// C1 and C3 keep ghosts within 300 units of this position.
		get { return GameObjectsDictionaryLinks.Links.TownCenter.GetComponent<TownCenterBuilding>().Center.position; }
	}

	[Fact]
	public void C1_AGameSavedWhileTheCabIsOnItsWayGetsItsGhostsOnceAtLoad()
	{
		// A GUID-named folder per run; the finally block deletes it even when an assertion fails.
		string saved = Path.Combine(Path.GetTempPath(), "game-tests-save-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(saved);
		try
		{
			using (GameLevelFixture game = GameLevelFixture.Game())
			{
				// One second in, so the save catches the ghosts still on the way.
				EngineHost.RunSeconds(1f);
				GameSerialization.SaveAll();
				foreach (string file in Directory.GetFiles(game.Profile))
					File.Copy(file, Path.Combine(saved, Path.GetFileName(file)));
			}
			// Built with the constructor, not Game(), and given the kept files before LoadGame
			// reads the profile.
			using (GameLevelFixture game = new GameLevelFixture())
			{
				Directory.CreateDirectory(game.Profile);
				foreach (string file in Directory.GetFiles(saved))
					File.Copy(file, game.Profile + "\\" + Path.GetFileName(file));
				game.LoadGame();
				Assert.Empty(Ghosts);

				EngineHost.RunSeconds(6f);
				// Exactly three, none at load and still three ten seconds on: ghosts loaded twice
				// would show as six.
				Assert.Equal(3, Ghosts.Count);
				Dictionary<string, string> names = LocalizationVars.Instance.localizationNames.GetDictionary();
				foreach (BaseCharacter ghost in Ghosts)
				{
					Assert.Contains(ghost.Name, names.Values);
					Assert.Equal(typeof(Walk), ghost.CurrentState.BehavioutType);
				}
				EngineHost.RunSeconds(10f);
				Assert.Equal(3, Ghosts.Count);
				Assert.All(Ghosts, g => Assert.True(Vector3.Distance(g.transform.position, Town) < 300f, g.Name + " is not in the town"));

				// Orders of 1 and 2 ghosts two seconds apart: each cab brings its own and goes.
				DarkCab cab = GameObjectsDictionaryLinks.Links.DarkCabScript;
				cab.CharsOrder(1);
				EngineHost.RunSeconds(2f);
				cab.CharsOrder(2);
				EngineHost.RunSeconds(12f);
				// 3 + 1 + 2 = 6, and the cab clone is gone.
				Assert.Equal(6, Ghosts.Count);
				Assert.Null(GameObject.Find("DarkCab(Clone)"));

				// Twelve take every ghost prefab; a thirteenth still comes.
				cab.CharsOrder(3);
				EngineHost.RunSeconds(2f);
				cab.CharsOrder(3);
				EngineHost.RunSeconds(6f);
				GameObjectsDictionary.cCharacters vars = GameObjectsDictionaryLinks.Links.CharactersVars;
				// After 6 + 3 + 3 = 12 ghosts, no prefab flag in either list may be false.
				Assert.DoesNotContain(false, vars.CharacterPrefabsManFlag.Concat(vars.CharacterPrefabsWomanFlag));
				cab.CharsOrder(1);
				EngineHost.RunSeconds(6f);
				// The order of one more still arrives: 12 + 1 = 13.
				Assert.Equal(13, Ghosts.Count);
			}
		}
		finally
		{
			Directory.Delete(saved, true);
		}
	}

	[Fact]
	public void C2_AGhostPickedUpGoesToWorkWhereItIsDroppedOrResumes()
	{
		using (GameLevelFixture.Game())
		{
			EngineHost.RunSeconds(8f);
			GameObject sawmill = GameObject.Find("Sawmill");
			BaseCharacter worker = Ghosts[0];
			// A first click picks the ghost up, a second on the sawmill drops it there as its
			// worker.
			ClickObject(worker.gameObject);
			Assert.True(SystemVars.Instance.isCharacterDrag);
			Assert.Equal(typeof(Dragable), worker.CurrentState.BehavioutType);
			ClickObject(sawmill);
			Assert.False(SystemVars.Instance.isCharacterDrag);
			Assert.Equal(typeof(Work), worker.CurrentState.BehavioutType);
			Assert.Same(sawmill, worker.CurrentState.Target);

			// The one in the panel, by its portrait, dropped on open ground: it goes on as before.
			Rect face = Find("DrawTexture", null, "image \"characterFace\"").Value;
			EngineHost.Click(face.xMax + 10f, face.center.y);
			// The click right of the portrait must leave a character other than the worker
			// selected.
			BaseCharacter other = GameVars.Instance.selectedBaseCharacter;
			Assert.NotSame(worker, other);
			List<ICharacter.BehaviourState> before = new List<ICharacter.BehaviourState>(other.StateBehaviours);
			Click(face);
			Assert.Equal(typeof(Dragable), other.CurrentState.BehavioutType);
			Assert.False(other.collider.enabled);
			// Moving and running a frame first puts the carried ghost at (600, 560) before the
			// click drops it.
			EngineHost.SetMouse(600f, 560f);
			EngineHost.RunFrame();
			EngineHost.Click(600f, 560f);
			Assert.False(SystemVars.Instance.isCharacterDrag);
			Assert.Equal(typeof(WaitTime), other.CurrentState.BehavioutType);
			// Skip(1) drops the one WaitTime pushed in front; the rest must match the list from
			// before.
			Assert.Equal(before, other.StateBehaviours.Skip(1).ToList());
			EngineHost.RunSeconds(2.5f);
			// After 2.5 seconds the first earlier state is current again.
			Assert.Equal(before[0].BehavioutType, other.CurrentState.BehavioutType);
			Assert.Contains(worker, sawmill.GetComponent<BaseBuilding>().WorkersList);
			Assert.True(worker.AnimationIsPlaying(CharacterVars.Animations.saws.ToString()));

			// Carried out of the window to the left: the camera stops at the map's edge and the ghost
			// stays at the window's edge.
			ClickObject(other.gameObject);
			// Picked up at the middle of the default 1024 by 768 window, then dragged 100 pixels
			// past its left edge.
			EngineHost.SetMouse(512f, 384f);
			EngineHost.RunFrame();
			EngineHost.SetMouse(-100f, 384f);
			EngineHost.RunSeconds(2f);
			Assert.True(SystemVars.Instance.isCharacterDrag);
			Rect shown = other.gameObject.GetRectangle();
			// Still carried, overlapping the left edge and within 50 pixels of the mouse's height.
			Assert.True(shown.xMax > 0f && shown.x < 50f && Mathf.Abs(shown.center.y - 384f) < 50f, "shown at " + shown);
		}
	}

	[Fact]
	public void C3_IdleGhostsWanderNearTheTownCentre()
	{
		using (GameLevelFixture.Game())
		{
			EngineHost.RunSeconds(12f);
			// Keyed by the ghosts present now; one arriving later would have no entry and its
			// lookup would throw.
			Dictionary<BaseCharacter, HashSet<System.Type>> states = Ghosts.ToDictionary(g => g, g => new HashSet<System.Type>());
			Dictionary<BaseCharacter, Vector3> start = Ghosts.ToDictionary(g => g, g => g.transform.position);
			Dictionary<BaseCharacter, float> farthest = Ghosts.ToDictionary(g => g, g => 0f);
			for (int i = 0; i < 60; i++)
			{
				EngineHost.RunSeconds(0.5f);
				foreach (BaseCharacter ghost in Ghosts)
				{
					states[ghost].Add(ghost.CurrentState.BehavioutType);
					Assert.True(Vector3.Distance(ghost.transform.position, Town) < 300f, ghost.Name + " went off");
					farthest[ghost] = Mathf.Max(farthest[ghost], Vector3.Distance(ghost.transform.position, start[ghost]));
				}
			}
			foreach (BaseCharacter ghost in Ghosts)
			{
				Assert.Contains(typeof(Idle), states[ghost]);
				Assert.Contains(typeof(IdleWalk), states[ghost]);
				// Each must have stood and wandered, and once been over 100 units from its start.
				Assert.True(farthest[ghost] > 100f, ghost.Name + " stood still");
			}
		}
	}

	[Fact]
	public void C4_AGhostWalksAroundABuildingInItsWay()
	{
		using (GameLevelFixture.Game())
		{
			EngineHost.RunSeconds(8f);
			BaseCharacter ghost = Ghosts[0];
			Bounds warehouse = GameObject.Find("Warehouse").collider.bounds;
			Vector3 from = warehouse.center + new Vector3(-warehouse.extents.x - 40f, 0f, 0f);
			Vector3 to = warehouse.center + new Vector3(warehouse.extents.x + 40f, 0f, 0f);
			// 40 units past each side on the centre line at height 0: with centre x 0 and
			// extents.x 60, from x = -100 to x = 100, straight through the warehouse.
			from.y = to.y = 0f;
			ghost.transform.position = from;
			ghost.SetStateList(new List<ICharacter.BehaviourState> { new ICharacter.BehaviourState(typeof(Walk), null, to) });

			AStarAI ai = ghost.GetComponent<AStarAI>();
			float walked = 0f;
			Vector3 last = ghost.transform.position;
			for (int i = 0; i < 300 && ghost.CurrentState.BehavioutType == typeof(Walk); i++)
			{
				EngineHost.RunFrame();
				Vector3 p = ghost.transform.position;
				// Only x and z count: any point over the footprint fails, whatever its height.
				Assert.False(p.x > warehouse.min.x && p.x < warehouse.max.x && p.z > warehouse.min.z && p.z < warehouse.max.z, "through the warehouse at " + p);
				walked += Vector3.Distance(p, last);
				last = p;
			}
			Assert.NotEqual(typeof(Walk), ghost.CurrentState.BehavioutType);
			Assert.True(Vector3.Distance(ghost.transform.position, to) <= ai.nextWaypointDistance + 1f, "stopped at " + ghost.transform.position);
			// Over 50 units beyond the straight line, so it went round: over 250 in the example.
			Assert.True(walked > Vector3.Distance(from, to) + 50f, "walked " + walked);
		}
	}

	[Fact]
	public void C5_TheGodHandOnAGhostSpendsManaFillsItsHungerAndMakesItHappy()
	{
		using (GameLevelFixture.Game())
		{
			EngineHost.RunSeconds(8f);
			// The god hand button is sought only once this event has started and a frame has run.
			new TutorialCast().StartEvent(null);
			EngineHost.RunFrame();
			ClickButton(null, "image \"godHandOff\"");
			Assert.True(GameVars.Instance.isGodHand);

			BaseCharacter ghost = Ghosts[0];
			Assert.True(ghost.hunger.hunger < 100f);
			Assert.False(ghost.happiness.isHappy);
			int mana = Count(Products.ProductTypes.Mana);
			ClickObject(ghost.gameObject);
			// Exactly the cost: with 30 mana and a cost of 10, 20 remain.
			Assert.Equal(mana - ghost.happinessMagicManaCost, Count(Products.ProductTypes.Mana));
			Assert.True(ghost.hunger.hunger > 99.9f);
			Assert.True(ghost.happiness.isHappy);
			Assert.False(SystemVars.Instance.isCharacterDrag);
		}
	}

	[Fact]
	public void C6_AWaveRaisesTheAlarmStealsAndFallsToClicksAndThePigStealsThrice()
	{
		using (GameLevelFixture.Game())
		{
			EngineHost.RunSeconds(8f);
			Give(Products.ProductTypes.Wood, 50);
			Give(Products.ProductTypes.Gold, 50);

			// The monks' quest starts its wave: the ghosts run and hide in the houses.
			GameObjectsDictionaryLinks.Links.gameEventController.EventsList.First(q => q.Script.name == "QuestEvent_MonksFirst").InvokeEvent();
			Assert.NotEmpty(SystemVars.Instance.EnemiesList);
			Assert.All(Ghosts, g => Assert.Equal(typeof(Panic), g.CurrentState.BehavioutType));
			// The monks' card, then the assistant's word.
			EngineHost.RunFrame();
			ClickButton(Close);
			ClickButton(Close);
			EngineHost.RunSeconds(2f);
			// Hidden ghosts are on layer 11, back on 10 once the wave is over.
			Assert.All(Ghosts, g => Assert.Equal(11, g.gameObject.layer));

			// The first monks reach the town and steal.
			EngineHost.RunSeconds(10f);
			Assert.True(Count(Products.ProductTypes.Wood) < 50);
			Assert.True(Count(Products.ProductTypes.Gold) < 50);

			// The monks in sight fall to clicks (two each) and leave their loot; when the last is gone the
			// ghosts come out.
			HashSet<BaseEnemy> wave = new HashSet<BaseEnemy>();
			int ore = Count(Products.ProductTypes.Ore);
			// At most 300 rounds, each clicking one living, walking, visible enemy or waiting half
			// a second.
			for (int i = 0; i < 300 && SystemVars.Instance.EnemiesList.Count > 0; i++)
			{
				// Enemies already off EnemiesList still count as part of the wave.
				wave.UnionWith(SystemVars.Instance.EnemiesList);
				BaseEnemy monk = SystemVars.Instance.EnemiesList.FirstOrDefault(e => e.HP > 0 && e.CurrentState.BehavioutType == typeof(Walk) && Visible(e.gameObject));
				if (monk == null)
					EngineHost.RunSeconds(0.5f);
				else
					ClickObject(monk.gameObject);
			}
			int killed = wave.Count(e => e.HP <= 0);
			Assert.True(killed >= 3, killed + " of " + wave.Count + " killed");
			// 5 ore per fallen monk: 4 killed add 20.
			Assert.Equal(ore + 5 * killed, Count(Products.ProductTypes.Ore));
			// The loop must have ended by emptying the list, not by running out of rounds.
			Assert.Empty(SystemVars.Instance.EnemiesList);
			EngineHost.RunFrame();
			Assert.All(Ghosts, g => Assert.Equal(10, g.gameObject.layer));
			Assert.DoesNotContain(Ghosts, g => g.CurrentState.BehavioutType == typeof(Panic));

			// A flying pig (a leprechaun's wave brings them) takes wood three times, flies off full and is gone.
			Give(Products.ProductTypes.Wood, 20);
			int wood = Count(Products.ProductTypes.Wood);
			GameObjectsDictionary.cEnemies vars = GameObjectsDictionaryLinks.Links.EnemiesVars;
			FlyingPig pig = (FlyingPig)ICharacter.SpawnEnemy(vars.FlyingPigPrefab, vars.KnightSpawnPos[0].position);
			EngineHost.RunSeconds(14f);
			// Three thefts: with an amount of 5, wood ends 15 lower.
			Assert.Equal(wood - 3 * pig.WalkthroughCost[0].Amount, Count(Products.ProductTypes.Wood));
			Assert.True(pig.AnimationIsPlaying("walkfull"));
			EngineHost.RunSeconds(10f);
			// pig keeps its reference; this relies on Object equality treating a destroyed object
			// as null.
			Assert.True(pig == null);
			Assert.Empty(SystemVars.Instance.EnemiesList);

			// Another finds 3 wood: it takes and shows 3. Clicked twice it falls once: one loot.
			GameVars.Instance.products.RemoveProduct(new Products.ProductItem(Products.ProductTypes.Wood, Count(Products.ProductTypes.Wood) - 3));
			int gold = Count(Products.ProductTypes.Gold);
			pig = (FlyingPig)ICharacter.SpawnEnemy(vars.FlyingPigPrefab, vars.KnightSpawnPos[0].position);
			for (int i = 0; i < 600 && pig.productsStealedCount == 0; i++)
				EngineHost.RunFrame();
			Assert.Equal(0, Count(Products.ProductTypes.Wood));
			List<string> labels = ((AddProductVisualization[])Object.FindObjectsOfType(typeof(AddProductVisualization))).Select(l => l.textMesh.text).ToList();
			Assert.Contains(labels, l => l.StartsWith("-3 "));
			ClickObject(pig.gameObject);
			ClickObject(pig.gameObject);
			// Exactly one Loot[0] amount: the second click brings no second loot.
			Assert.Equal(gold + pig.Loot[0].Product.Amount, Count(Products.ProductTypes.Gold));
		}
	}
}
