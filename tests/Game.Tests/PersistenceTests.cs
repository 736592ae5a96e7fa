using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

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
			Finished.buildtutorial = true;
			GameObjectsDictionaryLinks.Links.cameraHolder.transform.position += new Vector3(200f, 0f, 0f);

			// The autosave comes after 300 seconds of play.
			EngineHost.RunSeconds(300f);
			Assert.True(File.Exists(products));

			// Main menu, answered yes, saves; the player chosen again gets the same game.
			Controls.Click("Button", Controls.Menu);
			Vector3 camera = GameObjectsDictionaryLinks.Links.cameraHolder.transform.position;
			List<BaseCharacter> characters = Characters();
			string[] names = characters.Select(c => c.Name).ToArray();
			Vector3[] places = characters.Select(c => c.transform.position).ToArray();
			Assert.Equal(3, names.Length);
			int wood = vars.products.GetProductCount(Products.ProductTypes.Wood);
			int population = vars.population;
			string[] quests = Quests();
			Controls.Click("Button", Controls.Text("ids_menuMain"));
			EngineHost.RunFrame();
			Controls.Click("Button", UI.LocalizationString("ids_yes"));
			Assert.Equal(1, Application.loadedLevel);
			EngineHost.RunFrame();
			Controls.Click("Button", Controls.Text("ids_play"));
			Assert.Equal(2, Application.loadedLevel);
			EngineHost.RunFrames(2);

			vars = GameVars.Instance;
			Assert.Equal(wood, vars.products.GetProductCount(Products.ProductTypes.Wood));
			Assert.True(vars.technology.IsLearned(Technology.TechnologyType.Mining));
			Assert.True(vars.artifacts.IsLearned(Artifacts.ArtifactTypes.WoodmanAxe));
			Assert.Equal(2, vars.souvenirs.GetItemCount(Souvenir.SouvenirItem.Stone));
			Assert.Equal(3, vars.workshopProducts.GetItemCount(WorkshopProducts.WorkshopProductItem.Cart));
			Assert.Equal(1, SystemVars.Instance.BuildingList.Find(b => b.buildingId == BaseBuilding.BuildingId.house1).BuildingLevel);
			Assert.True(Finished.buildtutorial);
			Assert.Equal(camera, GameObjectsDictionaryLinks.Links.cameraHolder.transform.position);
			// The characters come back where they were (on the pathfinder's node there).
			characters = Characters();
			Assert.Equal(names, characters.Select(c => c.Name).ToArray());
			for (int i = 0; i < places.Length; i++)
				Assert.True(Vector3.Distance(places[i], characters[i].transform.position) < GameLevel.NodeSize, names[i] + " is not where it was");
			Assert.Equal(population, vars.population);
			Assert.Equal(quests, Quests());

			// A save that cannot be read: the player is deleted and the menu says so.
			Controls.Click("Button", Controls.Menu);
			Controls.Click("Button", Controls.Text("ids_menuMain"));
			EngineHost.RunFrame();
			Controls.Click("Button", UI.LocalizationString("ids_yes"));
			EngineHost.RunFrame();
			File.WriteAllText(products, "not a save");
			Controls.Click("Button", Controls.Text("ids_play"));
			EngineHost.RunFrame();
			Assert.Equal(1, Application.loadedLevel);
			Assert.False(Directory.Exists(game.Profile));
			Assert.True(Controls.Find("Label", UI.LocalizationString("ids_errorplayer").Replace("{0}", game.Player)).HasValue);
		}
	}

	[Fact]
	public void SettingsChangeSaveOnOkRestoreOnCancelAndLoadAtTheNextStart()
	{
		byte[] saved;
		using (GameLevelFixture game = GameLevelFixture.Game())
		{
			Controls.Click("Button", Controls.Menu);
			Controls.Click("Button", Controls.Text("ids_menuSettings"));
			EngineHost.RunFrame();
			// Music slider to its left end, quality one step down, full screen off; OK.
			Rect music = Controls.All("HorizontalSlider")[0];
			EngineHost.Click(music.x + 1f, music.y + music.height / 2f);
			Rect quality = Controls.Find("Label", UI.LocalizationString("ids_QualityFantastic")).Value;
			EngineHost.Click(quality.x + quality.height / 2f, quality.y + quality.height / 2f);
			Rect fullScreen = Controls.All("Toggle")[0];
			EngineHost.Click(fullScreen.center.x, fullScreen.center.y);
			Controls.Click("Button", Controls.Text("ids_menuOk"));
			Assert.Equal(0f, GameSettings.Instance.sMusic);
			Assert.Equal(4, QualitySettings.GetQualityLevel());
			Assert.False(Screen.fullScreen);
			Assert.True(File.Exists(game.Profile + @"\settings.sr"));

			// Cancel puts back what OK saved.
			EngineHost.RunFrame();
			Controls.Click("Button", Controls.Text("ids_menuSettings"));
			EngineHost.RunFrame();
			music = Controls.All("HorizontalSlider")[0];
			EngineHost.Click(music.xMax - 1f, music.y + music.height / 2f);
			Assert.Equal(1f, GameSettings.Instance.sMusic);
			Controls.Click("Button", Controls.Text("ids_menuCancel"));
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

	// The characters by name, then from left to right.
	static List<BaseCharacter> Characters()
	{
		return SystemVars.Instance.CharacterList.OrderBy(c => c.Name).ThenBy(c => c.transform.position.x).ToList();
	}
}

// The last frame's GUI controls, as the host's screen command lists them.
static class Controls
{
	// The HUD's button that opens the pause menu.
	public static string Menu
	{
		get { return LocalizationVars.Instance.localizationStrings.GetString("ids_menu").ToUpper(); }
	}

	public static string Text(string ids)
	{
		return LocalizationVars.Instance.localizationStrings.GetFirstCapitalString(ids);
	}

	static readonly Regex Line = new Regex("^(\\w+) \\[(-?\\d+) (-?\\d+) (-?\\d+) (-?\\d+)\\] \"(.*?)\"");

	// The rects of the controls of that kind (and text, unless null), in the order drawn.
	public static List<Rect> All(string kind, string text = null)
	{
		MethodInfo describe = typeof(GUI).GetMethod("DescribeControls", BindingFlags.Static | BindingFlags.NonPublic);
		List<Rect> found = new List<Rect>();
		foreach (string line in (IEnumerable<string>)describe.Invoke(null, null))
		{
			Match m = Line.Match(line);
			if (m.Success && m.Groups[1].Value == kind && (text == null || m.Groups[6].Value == text))
				found.Add(new Rect(Num(m, 2), Num(m, 3), Num(m, 4), Num(m, 5)));
		}
		return found;
	}

	public static Rect? Find(string kind, string text)
	{
		List<Rect> found = All(kind, text);
		return found.Count == 0 ? (Rect?)null : found[found.Count - 1];
	}

	// Clicks the control's middle.
	public static void Click(string kind, string text)
	{
		Rect? r = Find(kind, text);
		Assert.True(r.HasValue, "no " + kind + " \"" + text + "\" on the screen");
		EngineHost.Click(r.Value.x + r.Value.width / 2, r.Value.y + r.Value.height / 2);
	}

	static float Num(Match m, int group)
	{
		return float.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture);
	}
}
