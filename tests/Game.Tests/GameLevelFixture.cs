using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The game as the start runs it, for tests: a fresh host and game state (as a new process has),
// the players' folder in a temporary folder, the levels registered as Program registers them.
// new GameLevelFixture() leaves no level loaded; LoadMenu() or LoadGame() loads one.
public sealed class GameLevelFixture : IDisposable
{
	public readonly string AppData;
	public readonly string Player;

	public GameLevelFixture() : this("tester")
	{
	}

	public GameLevelFixture(string player)
	{
		EngineHost.Reset();
		ResetGameStatics();
		AppData = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(AppData);
		MenuGUI.AppData = AppData;
		Player = player;
		Program.Start();
	}

	// The player's folder, as the menu names it.
	public string Profile
	{
		get { return AppData + "\\" + Player; }
	}

	// A fixture with the game level of a new player loaded and its first frame run.
	public static GameLevelFixture Game()
	{
		GameLevelFixture fixture = new GameLevelFixture();
		fixture.LoadGame();
		return fixture;
	}

	public void LoadMenu()
	{
		EngineHost.LoadLevel(1);
		EngineHost.RunFrame();
	}

	// What the menu's Play does for the player, then the level's first frame.
	public void LoadGame()
	{
		Directory.CreateDirectory(Profile);
		GameSerialization.PatchInst(Profile);
		EngineHost.LoadLevel(2);
		EngineHost.RunFrame();
	}

	public static void Give(Products.ProductTypes type, int amount)
	{
		GameVars.Instance.products.AddProduct(new Products.ProductItem(type, amount));
	}

	public static int Count(Products.ProductTypes type)
	{
		return GameVars.Instance.products.GetProductCount(type);
	}

	// The site of the build menu's item for the building, finished as its workers finish it.
	public static T Built<T>(BaseBuilding.BuildingId id) where T : BaseBuilding
	{
		BuildMenuItems.BuildingMenuItem item = GameObjectsDictionaryLinks.Links.buildingMenuItems.First(i => i.completeBuildingId == id && i.objectToBuild != null);
		GameObject building = item.objectToBuild.CompleteRepair();
		EngineHost.RunFrames(2);
		return building.GetComponent<T>();
	}

	// Without MONO_IOMAP the players' folders are siblings named "<AppData>\<name>": they go too.
	public void Dispose()
	{
		EngineHost.Reset();
		if (Directory.Exists(AppData))
			Directory.Delete(AppData, true);
		foreach (string dir in Directory.GetDirectories(Path.GetDirectoryName(AppData)))
		{
			if (Path.GetFileName(dir).StartsWith(Path.GetFileName(AppData) + "\\"))
				Directory.Delete(dir, true);
		}
	}

	// Every static field of the game's classes back to what a new process starts with: defaults,
	// then the static initializers.
	static void ResetGameStatics()
	{
		const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		Type[] types = typeof(Program).Assembly.GetTypes();
		foreach (Type type in types)
		{
			if (type.ContainsGenericParameters)
				continue;
			foreach (FieldInfo field in type.GetFields(statics))
			{
				if (!field.IsLiteral)
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			}
		}
		foreach (Type type in types)
		{
			if (!type.ContainsGenericParameters && type.TypeInitializer != null)
				type.TypeInitializer.Invoke(null, null);
		}
	}
}
