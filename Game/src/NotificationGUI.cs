using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Modal notices, one per text and type: type 0 a notice with OK, type 1 a yes/no question. The
/// notices live across level loads; a NotificationGUI object in each level draws the first one
/// not yet answered.
/// </summary>
public class NotificationGUI : MonoBehaviour
{
	public class Result
	{
		public bool answered;
		public bool accepted;
	}

	private class Notice
	{
		public string text;
		public int type;
		public Result result = new Result();
	}

	private static readonly List<Notice> _notices = new List<Notice>();

	public Texture backGround;
	public GUIStyle textStyle;
	public GUIStyle buttonStyle;
	public Vector4 rectBackGround = new Vector4(2f, 2f, 1.6f, 3f);
	// Inside the window: the text, and the buttons (OK alone in the middle, or yes on the left and no on the right).
	public Vector4 rectText = new Vector4(0.08f, 0.08f, 0.84f, 0.5f);
	public Vector4 rectButton = new Vector4(0.35f, 0.65f, 0.3f, 0.22f);
	public float identButton = 0.25f;

	public static Result StartDraw(string text, int type = 0)
	{
		Notice notice = _notices.Find(n => n.text == text && n.type == type);
		if (notice == null)
		{
			notice = new Notice { text = text, type = type };
			_notices.Add(notice);
		}
		return notice.result;
	}

	public static void StopDraw(string text, int type)
	{
		_notices.RemoveAll(n => n.text == text && n.type == type);
	}

	private void OnGUI()
	{
		Notice notice = _notices.Find(n => !n.result.answered);
		if (notice == null)
			return;

		// Above every other GUI, the menus included.
		GUI.depth = -1;
		Rect bgRect = rectBackGround.CalculateRect();
		GUI.DrawTexture(bgRect, backGround);
		GUI.BeginGroup(bgRect);
		Rect textRect = UI.Part(bgRect, rectText);
		textStyle.fontSize = (int)(textRect.height / 4);
		GUI.Label(textRect, notice.text, textStyle);

		Rect buttonRect = UI.Part(bgRect, rectButton);
		buttonStyle.fontSize = (int)(buttonRect.height / 2);
		if (notice.type == 0)
		{
			if (GUI.Button(buttonRect, UI.LocalizationString("ids_ok"), buttonStyle))
			{
				notice.result.accepted = true;
				notice.result.answered = true;
				// Nobody asks again for an answered notice, so it goes at once.
				_notices.Remove(notice);
			}
		}
		else
		{
			buttonRect.x -= buttonRect.width * (0.5f + identButton);
			if (GUI.Button(buttonRect, UI.LocalizationString("ids_yes"), buttonStyle))
			{
				notice.result.accepted = true;
				notice.result.answered = true;
			}
			buttonRect.x += buttonRect.width * (1f + 2 * identButton);
			if (GUI.Button(buttonRect, UI.LocalizationString("ids_no"), buttonStyle))
			{
				notice.result.accepted = false;
				notice.result.answered = true;
			}
		}
		GUI.EndGroup();
		// Drawn after the notice's own buttons, so only the clicks around them stop here.
		GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, GUIStyle.none);
	}
}
