using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Player;

// G2 save and load, G4 settings: played through the pause menu, the settings panel and the main menu.
public class PersistenceTests
{
	[Fact]
	public void AutosaveAndMainMenuSaveTheGameThatThePlayerGetsBack()
	{
		using (GameLevelFixture game = GameLevelFixture.Game())
		{
			string products = game.Profile + @"\products.sr";
			EngineHost.RunSeconds(6f);
			Assert.False(File.Exists(products));
			GameVars vars = GameVars.Instance;
			vars.products.AddProduct(new Products.ProductItem(Products.ProductTypes.Wood, 40));
			vars.technology.LearnTechnology(Technology.TechnologyType.Mining);
			vars.artifacts.GetArtifact(Artifacts.ArtifactTypes.WoodmanAxe);
			vars.souvenirs.AddItem(Souvenir.SouvenirItem.Stone, 2);
			vars.workshopProducts.AddItem(WorkshopProducts.WorkshopProductItem.Cart, 3);
			BaseBuilding house = SystemVars.Instance.BuildingList.Find(b => b.buildingId == BaseBuilding.BuildingId.house1);
			house.LevelUp();
			GameLevelFixture.Built<OrderBuilding_Laboratory>(BaseBuilding.BuildingId.laboratory);
			GameObject bridgeSite = GameObject.Find("Bridge1");
			Vector3 bridgePlace = bridgeSite.transform.position;
			bridgeSite.GetComponent<RepairBuilding>().CompleteRepair();
			Finished.buildtutorial = true;
			GameObjectsDictionaryLinks.Links.cameraHolder.transform.position += new Vector3(200f, 0f, 0f);

			// The autosave comes after 300 seconds of play.
			EngineHost.RunSeconds(300f);
			Assert.True(File.Exists(products));

			// Main menu, answered yes, saves; the player chosen again gets the same game.
			ClickButton(Menu);
			Vector3 camera = GameObjectsDictionaryLinks.Links.cameraHolder.transform.position;
			List<BaseCharacter> characters = Characters();
			string[] names = characters.Select(c => c.Name).ToArray();
			Vector3[] places = characters.Select(c => c.transform.position).ToArray();
			Assert.Equal(3, names.Length);
			// Their animations stopped: those not at work stay so, and are saved with none playing.
			foreach (BaseCharacter c in characters)
				c.AnimationObject.animation.Stop();
			float[] hungers = characters.Select(c => c.hunger.hunger).ToArray();
			int wood = vars.products.GetProductCount(Products.ProductTypes.Wood);
			int population = vars.population;
			string[] quests = Quests();
			ClickButton(Text("ids_menuMain"));
			EngineHost.RunFrame();
			Assert.Contains(characters, c => !c.AnimationObject.animation.isPlaying);
			ClickButton(UI.LocalizationString("ids_yes"));
			Assert.Equal(1, Application.loadedLevel);
			Assert.False(GamePause.isPause);
			EngineHost.RunFrame();
			// Another player is made, then the tester is chosen again.
			ClickButton(Text("ids_newplayer"));
			EngineHost.RunFrame();
			EngineHost.Type("next");
			EngineHost.RunFrame();
			ClickButton(Text("ids_menuOk"));
			EngineHost.RunFrame();
			Click(Find("Toggle", game.Player).Value);
			EngineHost.RunFrame();
			ClickButton(Text("ids_play"));
			Assert.Equal(2, Application.loadedLevel);
			EngineHost.RunFrames(2);
			// Its ghosts, loaded the next frame, come back and the game stays.
			Assert.Equal(2, Application.loadedLevel);

			vars = GameVars.Instance;
			Assert.Equal(wood, vars.products.GetProductCount(Products.ProductTypes.Wood));
			Assert.True(vars.technology.IsLearned(Technology.TechnologyType.Mining));
			Assert.True(vars.artifacts.IsLearned(Artifacts.ArtifactTypes.WoodmanAxe));
			Assert.Equal(2, vars.souvenirs.GetItemCount(Souvenir.SouvenirItem.Stone));
			Assert.Equal(3, vars.workshopProducts.GetItemCount(WorkshopProducts.WorkshopProductItem.Cart));
			Assert.Equal(1, SystemVars.Instance.BuildingList.Find(b => b.buildingId == BaseBuilding.BuildingId.house1).BuildingLevel);
			Assert.True(Finished.buildtutorial);
			Assert.Null(GameObject.Find("LaboratorySite"));
			Assert.NotNull(Object.FindObjectOfType(typeof(OrderBuilding_Laboratory)));
			// A finished bridge, no building of the list, comes back through the destroyed sites.
			Assert.Null(GameObject.Find("Bridge1"));
			Assert.NotNull(GameObject.Find("Bridge2"));
			Assert.Equal(bridgePlace, GameObject.Find("Bridge(Clone)").transform.position);
			Assert.Equal(camera, GameObjectsDictionaryLinks.Links.cameraHolder.transform.position);
			// The characters come back where they were (on the pathfinder's node there).
			characters = Characters();
			Assert.Equal(names, characters.Select(c => c.Name).ToArray());
			for (int i = 0; i < places.Length; i++)
			{
				Assert.True(Vector3.Distance(places[i], characters[i].transform.position) < GameLevel.NodeSize, names[i] + " is not where it was");
				Assert.True(Mathf.Abs(hungers[i] - characters[i].hunger.hunger) < 1f, names[i] + "'s hunger is not what it was");
			}
			Assert.Equal(population, vars.population);
			Assert.Equal(quests, Quests());

			// A save that cannot be read: the player is deleted and the menu says so.
			ClickButton(Menu);
			ClickButton(Text("ids_menuMain"));
			EngineHost.RunFrame();
			ClickButton(UI.LocalizationString("ids_yes"));
			EngineHost.RunFrame();
			File.WriteAllText(products, "not a save");
			ClickButton(Text("ids_play"));
			EngineHost.RunFrame();
			Assert.Equal(1, Application.loadedLevel);
			Assert.False(Directory.Exists(game.Profile));
			Assert.True(Find("Label", UI.LocalizationString("ids_errorplayer").Replace("{0}", game.Player)).HasValue);

			// The message closed, the other player, chosen with no save, plays, saves and is loaded: the
			// bridges left unbuilt by the game before stay sites.
			ClickButton(Text("ids_menuOk"));
			EngineHost.RunFrame();
			ClickButton(Text("ids_play"));
			EngineHost.RunFrame();
			ClickButton(Menu);
			ClickButton(Text("ids_menuMain"));
			EngineHost.RunFrame();
			ClickButton(UI.LocalizationString("ids_yes"));
			EngineHost.RunFrame();
			ClickButton(Text("ids_play"));
			EngineHost.RunFrames(2);
			Assert.NotNull(GameObject.Find("Bridge1"));
			Assert.NotNull(GameObject.Find("Bridge2"));
			// The buildings of the levels played before are off the static event a finished site raises.
			Assert.DoesNotContain(SwitchListeners(), b => (Object)b == null);

			// Its ghosts cannot be read: the same, and the sound is on again.
			ClickButton(Menu);
			ClickButton(Text("ids_menuMain"));
			EngineHost.RunFrame();
			ClickButton(UI.LocalizationString("ids_yes"));
			EngineHost.RunFrame();
			File.WriteAllText(game.AppData + @"\next\characters.sr", "not a save");
			ClickButton(Text("ids_play"));
			EngineHost.RunFrame();
			Assert.Equal(1, Application.loadedLevel);
			Assert.True(Audio.On);
		}
	}

	[Fact]
	public void WorkshopQueueComesBackInItsOrderAndAnOlderSaveStillAppliesTheRest()
	{
		using (GameLevelFixture game = GameLevelFixture.Game())
		{
			// Ordered out of the catalogue's order, one item twice.
			OrderBuilding_Workshop workshop = GameLevelFixture.Built<OrderBuilding_Workshop>(BaseBuilding.BuildingId.workshop);
			GameLevelFixture.Give(Products.ProductTypes.Wood, 15);
			GameLevelFixture.Give(Products.ProductTypes.Gold, 30);
			ClickObject(workshop.gameObject);
			string[] queue = { "MagicMagnet", "Cart", "Cart" };
			foreach (string item in queue)
				Click(All("Button", null, "image \"workshop" + item + "\"")[0]);
			Assert.Equal(queue, workshop._recipeItems.Select(r => r.name).ToArray());
			GameSerialization.SaveAll();
			game.LoadGame();
			workshop = (OrderBuilding_Workshop)Object.FindObjectOfType(typeof(OrderBuilding_Workshop));
			Assert.Equal(queue, workshop._recipeItems.Select(r => r.name).ToArray());

			// A save made when the level had fewer objects to save still gives what comes after them.
			Finished.labtutorial = true;
			ObjectSerializable.SerializableOther older = new ObjectSerializable.SerializableOther();
			Finished.labtutorial = false;
			GameObjectsDictionaryLinks.Links.SaveObject.Add(new GameObject("Newer"));
			older.Apply();
			Assert.True(Finished.labtutorial);
		}
	}

	[Fact]
	public void SettingsChangeSaveOnOkRestoreOnCancelAndLoadAtTheNextStart()
	{
		byte[] saved;
		using (GameLevelFixture game = GameLevelFixture.Game())
		{
			ClickButton(Menu);
			ClickButton(Text("ids_menuSettings"));
			EngineHost.RunFrame();
			// Music slider to its left end, quality one step down, full screen off; OK.
			Rect music = All("HorizontalSlider")[0];
			EngineHost.Click(music.x + 1f, music.y + music.height / 2f);
			Rect quality = Find("Label", UI.LocalizationString("ids_QualityFantastic")).Value;
			EngineHost.Click(quality.x + quality.height / 2f, quality.y + quality.height / 2f);
			Rect fullScreen = All("Toggle")[0];
			EngineHost.Click(fullScreen.center.x, fullScreen.center.y);
			ClickButton(Text("ids_menuOk"));
			Assert.Equal(0f, GameSettings.Instance.sMusic);
			Assert.Equal(4, QualitySettings.GetQualityLevel());
			Assert.False(Screen.fullScreen);
			Assert.True(File.Exists(game.Profile + @"\settings.sr"));

			// Cancel puts back what OK saved.
			EngineHost.RunFrame();
			ClickButton(Text("ids_menuSettings"));
			EngineHost.RunFrame();
			music = All("HorizontalSlider")[0];
			EngineHost.Click(music.xMax - 1f, music.y + music.height / 2f);
			Assert.Equal(1f, GameSettings.Instance.sMusic);
			ClickButton(Text("ids_menuCancel"));
			Assert.Equal(0f, GameSettings.Instance.sMusic);
			saved = File.ReadAllBytes(game.Profile + @"\settings.sr");
		}

		// The next start: the player's settings.sr is read when the player is chosen.
		using (GameLevelFixture next = new GameLevelFixture())
		{
			Directory.CreateDirectory(next.Profile);
			File.WriteAllBytes(next.Profile + @"\settings.sr", saved);
			next.LoadGame();
			Assert.Equal(0f, GameSettings.Instance.sMusic);
			Assert.Equal(4, QualitySettings.GetQualityLevel());
			Assert.False(Screen.fullScreen);
		}
	}

	// The quests shown, begun or done.
	static string[] Quests()
	{
		return GameObjectsDictionaryLinks.Links.gameEventController.EventsList.Where(e => e.showInGUI || e.isOn || e.isComplete).Select(e => e.name + " " + e.showInGUI + " " + e.isOn + " " + e.isPreComplete + " " + e.isComplete).ToArray();
	}

	// What the static event raised when a site is finished (Utils.SwitchWalkable) calls.
	static IEnumerable<object> SwitchListeners()
	{
		System.Delegate handlers = (System.Delegate)typeof(Utils).GetField("SwitchCompleteEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		return handlers.GetInvocationList().Select(h => h.Target);
	}

	// The characters by name, then from left to right.
	static List<BaseCharacter> Characters()
	{
		return SystemVars.Instance.CharacterList.OrderBy(c => c.Name).ThenBy(c => c.transform.position.x).ToList();
	}
}
