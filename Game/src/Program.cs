/*
 * The start. Unity would load the two scenes and run the frames; here the engine stand-in's host
 * does, with the two levels registered by their builders, and reads its commands from standard
 * input, beginning with level 1.
 */
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Directory.CreateDirectory(MenuGUI.AppData);
		LoggingSystem.Enable();
		Start();
		EngineHost.Run(Console.In, Console.Out, args);
	}

	/// <summary>
	/// The levels and the settings layout; tests start the game through this as well.
	/// </summary>
	public static void Start()
	{
		EngineHost.RegisterLevel(1, "mainMenu", MainMenuLevel.Build);
		EngineHost.RegisterLevel(2, "game", GameLevel.Build);
		SettingsGUI.Inst(SettingsLayout());
	}

	/// <summary>
	/// The settings panel: seven rows (music, sounds, quality, resolution, gamma, fullscreen, cursor)
	/// and the OK and Cancel buttons, each rect a Vector4 of the panel's size (centre x = width / x,
	/// centre y = height / y, width = height / z, height = height / w).
	/// </summary>
	private static SettingsGUI.DrawSettingsData SettingsLayout()
	{
		var data = new SettingsGUI.DrawSettingsData();
		data.backGround = LevelParts.Tex("settingsBack");
		data.rectBackGround = new Vector4(2f, 2f, 1.3f, 1.3f);
		data.rectLabel = new Vector4(4f, 28f / 3f, 2.5f, 14f);
		data.identLabel = 1.5f;
		data.rectSlider = new Vector4(1.45f, 28f / 3f, 2.5f, 14f);
		data.identSlider = 1.5f;
		data.rectSettingLabel = new Vector4(1.45f, 28f / 9f, 2.5f, 14f);
		data.identSettingLabel = 1.5f;
		data.rectToggle = new Vector4(1.45f, 28f / 18f, 14f, 14f);
		data.identToggle = 1.5f;
		data.rectButton = new Vector4(3f, 1.13f, 4f, 12f);
		data.identButtonl = 1.6f;
		data.textStyle = new GUIStyle();
		data.skinSlider = new GUISkin();
		data.StyleButton = new GUIStyle();
		data.StyleButton1 = new GUIStyle();
		data.StyleButton2 = new GUIStyle();
		data.textureToggle = LevelParts.Tex("toggleOn");
		data.textureToggleB = LevelParts.Tex("toggleOff");
		return data;
	}
}
