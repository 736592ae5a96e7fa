using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// G1: the start. The menu makes a new player and plays; the game level starts a new game.
public class StartTests
{
	// The menu's panel is 420 x 480 in the middle of the 1024 x 768 screen, its rows 40 high from
	// y 164: page 1 has the title, the name field (224), OK (284); page 2 the title, one row a
	// player from 224 (48 apart), then New player and, 60 below it, Play.
	const float RowX = 512f;

	[Fact]
	public void NewPlayerPlaysAndTheGhostsArriveAtTheNewTown()
	{
		using (GameLevelFixture game = new GameLevelFixture())
		{
			game.LoadMenu();
			Assert.Equal(1, MenuGUI._numMenu);

			EngineHost.Type(game.Player);
			EngineHost.RunFrame();
			EngineHost.Click(RowX, 304f);
			Assert.True(Directory.Exists(game.Profile));
			Assert.Equal(2, MenuGUI._numMenu);

			EngineHost.Click(RowX, 364f);
			Assert.Equal(2, Application.loadedLevel);
			Assert.Equal(game.Profile, GameSerialization._PatchUser);
			EngineHost.RunFrame();

			// 500 mana given, held to the maximum of 300; two houses of 3; no one yet.
			Assert.Equal(300, GameVars.Instance.products.GetProductCount(Products.ProductTypes.Mana));
			Assert.Equal(0, GameVars.Instance.products.GetProductCount(Products.ProductTypes.Wood));
			Assert.Equal(6, GameVars.Instance.population);
			Assert.Empty(SystemVars.Instance.CharacterList);

			// The dark cab brings three ghosts after 5 seconds; they have names and walk to the town.
			EngineHost.RunSeconds(6f);
			List<BaseCharacter> ghosts = SystemVars.Instance.CharacterList;
			Assert.Equal(3, ghosts.Count);
			Vector3 town = GameObjectsDictionaryLinks.Links.TownCenter.transform.position;
			float[] before = new float[ghosts.Count];
			for (int i = 0; i < ghosts.Count; i++)
			{
				Assert.False(string.IsNullOrEmpty(ghosts[i].Name));
				Assert.Equal(typeof(Walk), ghosts[i].CurrentState.BehavioutType);
				before[i] = Vector3.Distance(ghosts[i].transform.position, town);
			}

			EngineHost.RunSeconds(2f);
			for (int i = 0; i < ghosts.Count; i++)
				Assert.True(Vector3.Distance(ghosts[i].transform.position, town) < before[i] - 50f, ghosts[i].Name + " did not walk to the town");
		}
	}

	[Fact]
	public void ThePlayersFoundAreOfferedAndTheChosenOnePlays()
	{
		using (GameLevelFixture game = new GameLevelFixture("second"))
		{
			Directory.CreateDirectory(game.AppData + "\\first");
			Directory.CreateDirectory(game.Profile);
			game.LoadMenu();
			Assert.Equal(2, MenuGUI._numMenu);

			// first (224) is chosen at the start; second is the next row.
			EngineHost.Click(RowX, 292f);
			EngineHost.Click(RowX, 412f);
			Assert.Equal(2, Application.loadedLevel);
			Assert.Equal(game.Profile, GameSerialization._PatchUser);
		}
	}
}
