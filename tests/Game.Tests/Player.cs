using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// What a player sees and does in the game level, for tests: the last frame's GUI controls as the
// host's screen command lists them (kind [x y w h] "text" image "..." tooltip "..." enabled depth n),
// clicks through EngineHost.
static class Player
{
	static readonly Regex Line = new Regex("^(\\w+) \\[(-?\\d+) (-?\\d+) (-?\\d+) (-?\\d+)\\] \"(.*?)\"(.*)$");

	// The last frame's controls, one line each, in the order drawn.
	public static List<string> Lines()
	{
		MethodInfo describe = typeof(GUI).GetMethod("DescribeControls", BindingFlags.Static | BindingFlags.NonPublic);
		return ((IEnumerable<string>)describe.Invoke(null, null)).ToList();
	}

	// The rects of the controls of that kind and text (any text for null) whose line also holds rest
	// (image, tooltip, enabled ...), in the order drawn.
	public static List<Rect> All(string kind, string text = null, string rest = null)
	{
		List<Rect> found = new List<Rect>();
		foreach (string line in Lines())
		{
			Match m = Line.Match(line);
			if (m.Success && m.Groups[1].Value == kind && (text == null || m.Groups[6].Value == text) && (rest == null || m.Groups[7].Value.Contains(rest)))
				found.Add(new Rect(Num(m, 2), Num(m, 3), Num(m, 4), Num(m, 5)));
		}
		return found;
	}

	// The last of them, or null.
	public static Rect? Find(string kind, string text, string rest = null)
	{
		List<Rect> found = All(kind, text, rest);
		return found.Count == 0 ? (Rect?)null : found[found.Count - 1];
	}

	static float Num(Match m, int group)
	{
		return float.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture);
	}

	// Clicks the middle of the rect.
	public static void Click(Rect r)
	{
		EngineHost.Click(r.x + r.width / 2, r.y + r.height / 2);
	}

	public static void ClickButton(string text, string rest = null)
	{
		Rect? r = Find("Button", text, rest);
		Assert.True(r.HasValue, "no button \"" + text + "\" " + rest + " on the screen");
		Click(r.Value);
	}

	// A click on the object where the screen shows it.
	public static void ClickObject(GameObject go)
	{
		Click(go.GetRectangle());
	}

	public static string Text(string ids)
	{
		return LocalizationVars.Instance.localizationStrings.GetFirstCapitalString(ids);
	}

	public static string Close
	{
		get { return Text("ids_close"); }
	}

	// The HUD's button that opens the pause menu.
	public static string Menu
	{
		get { return LocalizationVars.Instance.localizationStrings.GetString("ids_menu").ToUpper(); }
	}

	public static List<GameEvent> Quests
	{
		get { return GameObjectsDictionaryLinks.Links.gameEventController.EventsList; }
	}

	// The quest of that class, after every quest before it is done and its delay has run.
	public static GameEvent Reach(string script)
	{
		int index = Quests.FindIndex(q => q.Script.name == script);
		for (int i = 0; i < index; i++)
			Quests[i].isComplete = true;
		EngineHost.RunSeconds(3f);
		Assert.Contains(Quests[index], GameObjectsDictionaryLinks.Links.gameEventController.activeGameEvents);
		return Quests[index];
	}

	// The player points at the quest's button, opens it and takes the window's button (accept or
	// complete).
	public static void Open(GameEvent quest, string button)
	{
		string icon = "image \"questIcon" + quest.Script.name + "\"";
		Rect r = Find("Button", null, icon).Value;
		EngineHost.SetMouse(r.x + 30f, r.center.y);
		EngineHost.RunFrames(4);
		Click(Find("Button", null, icon).Value);
		ClickButton(Text(button));
	}

	// Closes the dialogs, character cards, comics and artifact windows on the screen, as the player
	// does.
	public static void CloseDialogs()
	{
		EngineHost.RunFrame();
		for (int i = 0; i < 20 && (DialogStructure.dialogList.Count > 0 || CharacterGui.isShowing || Comics.isPlay || Find("Button", Close).HasValue); i++)
		{
			Rect? close = Find("Button", Close);
			EngineHost.Click(close.HasValue ? close.Value.center.x : 512f, close.HasValue ? close.Value.center.y : 384f);
		}
	}
}
