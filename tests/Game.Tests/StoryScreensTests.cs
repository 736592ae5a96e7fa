/*
 * Drives the game level through EngineHost and checks the story screens from what the last frame
 * drew, read through Player's Find and ClickButton. The screens covered are dialogs with the
 * speaker's portrait, tutorials that pause the game, character cards, a quest's comic, the menu's
 * gallery, the cheat panel on C with the artifact windows it brings, and the achievement a
 * completed quest grants. Each test runs inside a GameLevelFixture that is disposed at its end.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameLevelFixture;
using static Player;

// Dialogs and character cards (G10), comics (G11), the gallery (G12), the cheat panel and the
// artifact windows (G13) and achievements (G14).
public class StoryScreensTests
{
	[Fact]
	public void DialogsShowTheSpeakerAndCloseByButtonOrTimeAndTutorialsWait()
	{
		using (GameLevelFixture.Game())
		{
			// Two dialogs queue up and only the first is drawn; Close brings up the second.
			DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Golem, "first words", true));
			DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Golem, "second words", true));
			EngineHost.RunFrame();
			Assert.NotNull(Find("DrawTexture", null, "image \"portraitGolem\""));
			Assert.NotNull(Find("Label", "first words"));
			ClickButton(Close);
			EngineHost.RunFrame();
			Assert.NotNull(Find("Label", "second words"));
			// No click here: 6.1 seconds of game time must be enough for the second dialog to
			// close on its own and empty the queue.
			EngineHost.RunSeconds(6.1f);
			Assert.Empty(DialogStructure.dialogList);

			// A tutorial pauses the game and waits for Close.
			Give(Products.ProductTypes.Gold, 10);
			// The 10 gold given just before is what lets StartEvent return true here.
			Assert.True(new QuestEvent_ResTutorial().StartEvent(null));
			// After 300 frames the game is still paused, because the tutorial waits for Close
			// instead of timing out like the plain dialogs.
			EngineHost.RunFrames(300);
			Assert.True(GamePause.isPause);
			Assert.NotNull(Find("Label", LocalizationVars.Instance.localizationStory.GetString("ids_resoursetutorial")));
			Assert.NotNull(Find("DrawTexture", null, "image \"screens/warehouse\""));
			ClickButton(Close);
			Assert.False(GamePause.isPause);
			Assert.Empty(DialogStructure.dialogList);
		}
	}

	[Fact]
	public void CharacterCardHoldsTheDialogUntilClosed()
	{
		using (GameLevelFixture.Game())
		{
			// Starting this tutorial opens the golem's card at once, before any frame runs; the
			// label only shows once a frame has drawn it.
			new TutorialWork().StartEvent(null);
			Assert.True(CharacterGui.isShowing);
			EngineHost.RunFrame();
			Assert.NotNull(Find("Label", UI.LocalizationString("ids_characterGolem")));

			ClickButton(Close);
			Assert.False(CharacterGui.isShowing);
			EngineHost.RunFrame();
			// A frame after Close, the label must be gone from the drawn controls, not just the
			// flag cleared.
			Assert.Null(Find("Label", UI.LocalizationString("ids_characterGolem")));
		}
	}

	[Fact]
	public void QuestPlaysAComicPictureByPictureUntilClosed()
	{
		using (GameLevelFixture.Game())
		{
			// The level's quest blows up the circus's trapeze as it plays its comic.
			GameEvent quest = Reach("QuestEvent_Xplode");
			GameObject trapeze = quest.objectsForEvent[0];
			Open(quest, "ids_questAccept");
			EngineHost.RunFrame();
			// The trapeze is destroyed within one frame of accepting; Unity's == null is true for
			// a destroyed object.
			Assert.True(trapeze == null);
			Assert.True(Comics.isPlay);
			Assert.True(GamePause.isPause);
			// The quest's comic is entry 1 of ListComics; its pictures carry the fade and rect
			// state checked below.
			List<Comics.DataPicture> pictures = ((Comics)Object.FindObjectOfType(typeof(Comics))).ListComics[1].picture;

			// The first picture fades in at full screen and holds; a click lets it go to its panel.
			EngineHost.RunFrames(60);
			// After 60 frames the first picture is fully opaque, and the second has not begun to
			// fade in (compared to two decimal places).
			Assert.True(pictures[0].color.a >= 1f);
			Assert.Equal(0f, pictures[1].color.a, 2);
			Assert.NotNull(Find("DrawTexture", null, "image \"comic2_1\""));
			// A click anywhere releases the held picture; 110 frames later it has settled into its
			// panel rect and the next picture is fading in.
			EngineHost.Click(512f, 300f);
			EngineHost.RunFrames(110);
			Assert.Equal(pictures[0].rectMin, pictures[0].rectCurrent);
			Assert.True(pictures[1].color.a > 0f);

			ClickButton(Close);
			Assert.False(Comics.isPlay);
			Assert.False(GamePause.isPause);
		}
	}

	[Fact]
	public void GalleryShowsWhatTheSavedBonusesOfThePlayerRevealAndTheTownHidesThemAll()
	{
		using (GameLevelFixture game = GameLevelFixture.Game())
		{
			// The town holds 6 bonuses of kind 0 and 8 of kind 1, all found as loaded instances.
			HiddenBonus[] hidden = (HiddenBonus[])Object.FindObjectsOfType(typeof(HiddenBonus));
			Assert.Equal(6, System.Array.FindAll(hidden, b => b.NumBonus == 0).Length);
			Assert.Equal(8, System.Array.FindAll(hidden, b => b.NumBonus == 1).Length);

			// The player's save holds a scroll and two statues found; the next run starts with none.
			Bonuses._bonuses[0].amount = 1;
			Bonuses._bonuses[1].amount = 2;
			GameSerialization.SaveAll();
			// The amounts are zeroed after the save, so what the gallery shows can only come from
			// the saved profile.
			Bonuses._bonuses[0].amount = 0;
			Bonuses._bonuses[1].amount = 0;
			game.LoadMenu();
			Gallery gallery = (Gallery)Object.FindObjectOfType(typeof(Gallery));
			// One scroll reveals picture 0 but not picture 1; two statues show character 1, while
			// character 2 still shows its question mark.
			Assert.True(gallery.picture[0].active);
			Assert.False(gallery.picture[1].active);
			Assert.False(gallery.characters[1].question.active);
			Assert.True(gallery.characters[1].obj.active);
			Assert.True(gallery.characters[2].question.active);
			Assert.False(gallery.characters[2].obj.active);
		}
	}

	/// <summary>
	/// Holds C for one frame, then runs two more so the panel's change shows in the drawn controls.
	/// </summary>
	static void PressC()
	{
		EngineHost.Press(KeyCode.C);
		EngineHost.RunFrame();
		EngineHost.Release(KeyCode.C);
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void CheatPanelOpensOnCOnlyWhereTheGameEnablesItAndItsArtifactsShowTheirWindows()
	{
		using (GameLevelFixture game = GameLevelFixture.Game())
		{
			// Without Cheating._enable, C opens nothing; the flag is set and the game loaded again
			// before C is tried again.
			PressC();
			Assert.Null(Find("Button", "Open all menu btns"));

			Cheating._enable = true;
			game.LoadGame();
			PressC();
			ClickButton("Open all menu btns");
			// The panel's button unlocks every HUD button, so no entry of activeObjects is left
			// false.
			Assert.DoesNotContain(false, InGameGUI.activeObjects);
			PressC();
			Assert.Null(Find("Button", "Open all menu btns"));

			// Its button that learns every artifact; then one window for each artifact newly
			// learned, until it is closed.
			PressC();
			ClickButton("Add MOAR artifacts!");
			Assert.True(GameVars.Instance.artifacts.IsLearned(Artifacts.ArtifactTypes.MinerHelmet));
			ClickButton("Close");
			EngineHost.RunFrame();
			Assert.Null(Find("Button", "Add MOAR artifacts!"));
			// One window is shown for each artifact learned, first learned first; each Close adds
			// that artifact to InfoView.artifacts until all are counted.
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

		// Started as the editor (Game.exe --editor), a new player's game opens it on C.
		using (new GameLevelFixture())
		{
			System.IO.StringWriter output = new System.IO.StringWriter();
			// Host commands: wait, type a player name, click OK and then Play in the menu, press
			// C, and print the screen, which must list the panel's button.
			EngineHost.Run(new System.IO.StringReader("frames 3\ntype tester\nframes 1\nclick 500 300\nframes 1\nclick 500 364\nframes 3\nkey C\nscreen"), output, "--editor");
			Assert.Contains("\"Open all menu btns\"", output.ToString());
		}
	}

	[Fact]
	public void CompletingAQuestGrantsItsOwnAchievement()
	{
		using (GameLevelFixture.Game())
		{
			// The golem's quest is done as the player accepts it; then he completes it.
			GameEvent quest = Reach("QuestEvent_RepairGolem");
			Open(quest, "ids_questAccept");
			EngineHost.RunFrames(2);
			CloseDialogs();
			Open(quest, "ids_questComplete");
			Assert.True(quest.isComplete);

			Dictionary<Achievements.AchievementType, Achievement> achievements = GameVars.Instance.achievements.achievementsDictionary;
			Assert.True(achievements[Achievements.AchievementType.AchGolem].isComplete);
			// AchBld stays incomplete: completing the quest grants only its own achievement.
			Assert.False(achievements[Achievements.AchievementType.AchBld].isComplete);
			Assert.Equal("Golem's friend", achievements[Achievements.AchievementType.AchGolem].name);
			Assert.Equal("Bring the golem back to life", achievements[Achievements.AchievementType.AchGolem].description);
			Assert.Equal("Builder", achievements[Achievements.AchievementType.AchBld].name);
		}
	}
}
