using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Player;

// G3 the pause menu, G15 the error log, G16 the window's focus and full screen.
public class PauseAndWindowTests
{
	[Fact]
	public void PauseStopsTimeAndItsMenuOpensTheSettingsAndAsksBeforeTheMainMenu()
	{
		using (GameLevelFixture.Game())
		{
			EngineHost.RunSeconds(6f);
			Transform ghost = SystemVars.Instance.CharacterList[0].transform;
			ClickButton(Menu);
			Assert.True(GamePause.isPause);
			Vector3 at = ghost.position;
			float time = Time.time;
			EngineHost.RunSeconds(2f);
			Assert.True(Time.time - time < 0.01f);
			Assert.True(Vector3.Distance(at, ghost.position) < 0.1f);

			ClickButton(Text("ids_menuSettings"));
			EngineHost.RunFrame();
			ClickButton(Text("ids_menuOk"));
			EngineHost.RunFrame();
			ClickButton(Text("ids_menuMain"));
			EngineHost.RunFrame();
			ClickButton(UI.LocalizationString("ids_no"));
			Assert.Equal(2, Application.loadedLevel);
			Assert.True(GamePause.isPause);

			EngineHost.RunFrame();
			Assert.Null(Find("Button", UI.LocalizationString("ids_yes")));
			ClickButton(Text("ids_menuResume"));
			Assert.False(GamePause.isPause);
			EngineHost.RunSeconds(1f);
			Assert.True(Vector3.Distance(at, ghost.position) > 10f);
		}
	}

	// Fails in its first three frames, then notes and errs twice the same.
	sealed class Failing : MonoBehaviour
	{
		int frames;

		void Update()
		{
			if (++frames <= 3)
				throw new InvalidOperationException("broken part");
			Debug.Log("only a note");
			if (frames <= 5)
				Debug.LogError("another fault");
		}
	}

	[Fact]
	public void ErrorsAndExceptionsGoToTheLogWithRepeatsFolded()
	{
		string config = Path.Combine(Path.GetTempPath(), "game-log-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
		try
		{
			using (GameLevelFixture.Game())
			{
				// The start, with the players' folder where the log goes, runs five frames typed at it;
				// a different entry writes the count of the repeats before it, the quit at the end of
				// the input the last count.
				string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DalvetraEntertainment\Prinelin\TheHappyHereafter";
				MenuGUI.AppData = folder;
				new GameObject("FailingPart").AddComponent<Failing>();
				Console.SetIn(new StringReader("frames 5"));
				Program.Main(new string[0]);

				string log = File.ReadAllText(folder + @"\errorsLog.txt");
				Assert.Single(Regex.Matches(log, "Exception :: InvalidOperationException: broken part"));
				Assert.Contains("last +2", log);
				Assert.Single(Regex.Matches(log, "Error :: another fault"));
				Assert.EndsWith("last +1\n", log);
				Assert.DoesNotContain("only a note", log);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
			if (Directory.Exists(config))
				Directory.Delete(config, true);
		}
	}

	[Fact]
	public void LosingTheFocusPausesAndFullScreenFollowsTheWindow()
	{
		using (GameLevelFixture game = GameLevelFixture.Game())
		{
			EngineHost.Focus(false);
			EngineHost.RunFrame();
			Assert.False(WinAPI.isFocus);
			Assert.True(GamePause.isPause);
			Assert.True(Find("Button", Text("ids_menuResume")).HasValue);
			EngineHost.Focus(true);
			Assert.True(WinAPI.isFocus);

			// The window leaves full screen: the setting follows and is saved.
			Assert.True(GameSettings.Instance.fullScreen);
			Screen.fullScreen = false;
			EngineHost.RunSeconds(1f);
			Assert.False(GameSettings.Instance.fullScreen);
			Assert.False(new GameSettings().fullScreen);
		}
	}
}
