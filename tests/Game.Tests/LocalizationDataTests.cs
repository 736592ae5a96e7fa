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
	public void TheMenuDrawsItsTextFromTheFile()
	{
		using (GameLevelFixture game = new GameLevelFixture())
		{
			game.LoadMenu();
			string screen = DrawnScreen();
			Assert.Contains("\"New player\"", screen);
			Assert.Contains("\"OK\"", screen);
			Assert.DoesNotContain("strings:", screen);
		}
	}

	[Fact]
	public void TheHudDrawsItsTextFromTheFile()
	{
		using (GameLevelFixture game = GameLevelFixture.Game())
		{
			string screen = DrawnScreen();
			Assert.Contains("\"MENU\"", screen);
			Assert.Contains("tooltip \"Food\"", screen);
			Assert.Contains("tooltip \"Warehouse\"", screen);
			Assert.DoesNotContain("strings:", screen);
		}
	}
}
