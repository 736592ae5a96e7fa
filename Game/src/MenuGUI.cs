/*
 * The main menu. Every player is a folder under AppData, the save folder of that player. Page 1
 * makes a new player from a typed name; page 2 lists the players, and Play loads the chosen
 * player's paths and the game level. The chosen player's menu data (the gallery's bonuses) loads
 * as the menu starts; choosing another starts the menu again. _numMenu is the page shown; a game
 * that could not load its save sets it before coming back here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MenuGUI : MonoBehaviour
{
	/// <summary>
	/// The folder of the players: the user's application-data folder and the sub-folder the error log
	/// uses. Tests point it elsewhere.
	/// </summary>
	public static string AppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DalvetraEntertainment\Prinelin\TheHappyHereafter";

	/// <summary>
	/// 1: new player, 2: choose a player; 0 until the first start picks one of them.
	/// </summary>
	public static int _numMenu = 0;

	public Texture backGround;
	public GUIStyle titleStyle;
	public GUIStyle buttonStyle;
	public GUIStyle playerStyle;
	public Vector2 panelSize = new Vector2(420f, 480f);
	public float rowHeight = 40f;
	public float padding = 20f;

	private List<string> _players = new List<string>();
	private static string _selected;
	private string _newName = string.Empty;

	private void Awake()
	{
		Directory.CreateDirectory(AppData);
		ReadPlayers();
		if (_selected == null && _players.Count > 0)
			_selected = _players[0];
		if (_selected != null)
			GameSerialization.PatchInst(AppData + "\\" + _selected);
		if (_numMenu == 0)
			_numMenu = _players.Count == 0 ? 1 : 2;
	}

	private void ReadPlayers()
	{
		_players = new List<string>();
		foreach (string dir in Directory.GetDirectories(AppData))
			_players.Add(Path.GetFileName(dir));
		_players.Sort(StringComparer.OrdinalIgnoreCase);
		if (!_players.Contains(_selected))
			_selected = null;
	}

	private void OnGUI()
	{
		GUI.depth = 10;
		Rect panel = new Rect((Screen.width - panelSize.x) / 2f, (Screen.height - panelSize.y) / 2f, panelSize.x, panelSize.y);
		GUI.DrawTexture(panel, backGround);
		GUI.BeginGroup(panel);
		Rect row = new Rect(padding, padding, panel.width - padding * 2f, rowHeight);
		if (_numMenu == 1)
			DrawNewPlayer(row);
		else
			DrawPlayers(row);
		GUI.EndGroup();
	}

	private void DrawNewPlayer(Rect row)
	{
		GUI.Label(row, LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_newplayer"), titleStyle);
		row.y += row.height * 1.5f;

		GUILayout.BeginArea(row);
		_newName = GUILayout.TextField(_newName);
		GUILayout.EndArea();
		row.y += row.height * 1.5f;

		if (GUI.Button(row, LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuOk"), buttonStyle))
		{
			string name = _newName.Trim();
			if (name.Length > 0 && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name.IndexOf('\\') < 0)
			{
				Directory.CreateDirectory(AppData + "\\" + name);
				_newName = string.Empty;
				ReadPlayers();
				_selected = name;
				_numMenu = 2;
				Application.LoadLevel(1);
			}
		}
		row.y += row.height * 1.5f;

		if (_players.Count > 0 && GUI.Button(row, LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuCancel"), buttonStyle))
		{
			_newName = string.Empty;
			_numMenu = 2;
		}
	}

	private void DrawPlayers(Rect row)
	{
		GUI.Label(row, LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_chooseplayer"), titleStyle);
		row.y += row.height * 1.5f;

		foreach (string player in _players)
		{
			if (GUI.Toggle(row, player == _selected, new GUIContent(player), playerStyle) && player != _selected)
			{
				_selected = player;
				Application.LoadLevel(1);
			}
			row.y += row.height * 1.2f;
		}
		row.y += row.height * 0.3f;

		if (GUI.Button(row, LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_newplayer"), buttonStyle))
		{
			_numMenu = 1;
		}
		row.y += row.height * 1.5f;

		bool enabled = GUI.enabled;
		GUI.enabled = enabled && _selected != null;
		if (GUI.Button(row, LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_play"), buttonStyle))
		{
			GameSerialization.PatchInst(AppData + "\\" + _selected);
			Other.DestroyObj.Clear();
			Application.LoadLevel(2);
		}
		GUI.enabled = enabled;
	}
}
