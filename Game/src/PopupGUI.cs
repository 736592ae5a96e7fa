using System;
using UnityEngine;

public static class PopupGUI
{
	public static GUIStyle windowStyle = new GUIStyle();
	public static GUIStyle closeStyle = new GUIStyle();
	// Screen rect of the centre popup (UI.CalculateRect), and inside it the content and the close button.
	public static Vector4 windowRect = new Vector4(2f, 2f, 1.1f, 1.3f);
	public static Vector4 contentRect = new Vector4(0.05f, 0.05f, 0.9f, 0.78f);
	public static Vector4 closeRect = new Vector4(0.35f, 0.87f, 0.3f, 0.09f);

	/// <summary>
	/// Returns the drawing of a bar filled by value between start and end, in the progress bar
	/// style of the game's links, with the percent written on it.
	/// </summary>
	public static Action DrawProgressBar(Rect rect, int value, int start, int end)
	{
		return () =>
		{
			GameObjectsDictionary.cMainProgressBarsStyle style = GameObjectsDictionaryLinks.Links.mainProgressBarsStyle;
			float part = end > start ? Mathf.Clamp01((float)(value - start) / (end - start)) : 0f;

			GUI.Box(rect, style.back, style.backStyle);
			Rect inner = new Rect(rect.x + rect.width * style.padding.x, rect.y + rect.height * style.padding.y,
				rect.width * (1 - 2 * style.padding.x), rect.height * (1 - 2 * style.padding.y));
			GUI.Box(inner, style.barBack, style.barBackStyle);
			GUI.Box(new Rect(inner.x, inner.y, inner.width * part, inner.height), style.bar, style.barStyle);

			style.textStyle.fontSize = Mathf.RoundToInt(rect.height * 0.7f);
			GUI.Label(rect, Mathf.RoundToInt(part * 100) + "%", style.textStyle);
		};
	}

	/// <summary>
	/// A window in the middle of the screen whose body content draws with GUILayout; returns false
	/// once its close button is pressed.
	/// </summary>
	public static bool DrawCenterPopup(Action content, string closeText)
	{
		Rect r = windowRect.CalculateRect();
		GUI.Box(r, string.Empty, windowStyle);

		GUILayout.BeginArea(new Rect(r.x + r.width * contentRect.x, r.y + r.height * contentRect.y, r.width * contentRect.z, r.height * contentRect.w));
		content();
		GUILayout.EndArea();

		Rect close = new Rect(r.x + r.width * closeRect.x, r.y + r.height * closeRect.y, r.width * closeRect.z, r.height * closeRect.w);
		closeStyle.fontSize = (int)(close.height / 2);
		return !GUI.Button(close, closeText, closeStyle);
	}
}
