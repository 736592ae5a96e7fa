using System.IO;
using UnityEngine;
using Xunit;

// G5: the labels the game draws come from Data/xml/Localization.xml through LocalizationVars;
// a missing id would show as "block:ids".
public class LocalizationDataTests
{
	// The console's screen command: the last frame's controls, one a line.
	static string DrawnScreen()
	{
		StringWriter output = new StringWriter();
		EngineHost.Run(new StringReader("screen"), output);
		return output.ToString();
	}

	[Fact]
	public void TheMenuAndTheHudDrawTheirTextFromTheFile()
	{
		using (GameLevelFixture game = new GameLevelFixture())
		{
			// The menu's two pages, as a new player goes through them to the game.
			game.LoadMenu();
			string screen = string.Join("\n", Player.Lines());
			Assert.Contains("\"New player\"", screen);
			Assert.Contains("\"OK\"", screen);
			EngineHost.Type(game.Player);
			EngineHost.RunFrame();
			Player.ClickButton(Player.Text("ids_menuOk"));
			EngineHost.RunFrame();
			screen += string.Join("\n", Player.Lines());
			Player.ClickButton(Player.Text("ids_play"));
			EngineHost.RunFrame();
			screen += DrawnScreen();
			Assert.Contains("\"MENU\"", screen);
			Assert.Contains("tooltip \"Food\"", screen);
			Assert.Contains("tooltip \"Warehouse\"", screen);
			Assert.DoesNotContain("strings:", screen, System.StringComparison.OrdinalIgnoreCase);
		}
	}
}
