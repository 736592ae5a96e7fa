using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Resolution-independent layout helpers. A Vector4 (x, y, z, w) places a rect with its centre at
/// (width / x, height / y) and the size (height / z, height / w) of the screen, of the given parent,
/// or of the group opened last with BeginGroup.
/// </summary>
public static class UI
{
	private static readonly List<Rect> _groups = new List<Rect>();

	public static string LocalizationString(string ids)
	{
		return LocalizationVars.Instance.localizationStrings.GetString(ids);
	}

	public static Rect CalculateRect(this Vector4 rect)
	{
		if (_groups.Count > 0)
			return rect.CalculateRect(_groups[_groups.Count - 1]);
		return new Rect(Screen.width / rect.x - Screen.height / rect.z / 2, Screen.height / rect.y - Screen.height / rect.w / 2, Screen.height / rect.z, Screen.height / rect.w);
	}

	/// <summary>
	/// Only the size of parent counts, so the result is local to it, as inside GUI.BeginGroup(parent).
	/// </summary>
	public static Rect CalculateRect(this Vector4 rect, Rect parent)
	{
		return new Rect(parent.width / rect.x - parent.height / rect.z / 2, parent.height / rect.y - parent.height / rect.w / 2, parent.height / rect.z, parent.height / rect.w);
	}

	/// <summary>
	/// The part (x, y, width, height as fractions of rect's size) of rect, local to it as inside
	/// GUI.BeginGroup(rect).
	/// </summary>
	public static Rect Part(Rect rect, Vector4 part)
	{
		return new Rect(rect.width * part.x, rect.height * part.y, rect.width * part.z, rect.height * part.w);
	}

	public static void BeginGroup(Rect rect)
	{
		GUI.BeginGroup(rect);
		_groups.Add(rect);
	}

	public static void EndGroup()
	{
		_groups.RemoveAt(_groups.Count - 1);
		GUI.EndGroup();
	}

	/// <summary>
	/// The font size is the smaller side of rect divided by fontRatio.
	/// </summary>
	public static void Label(Rect rect, string text, GUIStyle style, float fontRatio)
	{
		style.fontSize = Mathf.RoundToInt(Mathf.Min(rect.width, rect.height) / fontRatio);
		GUI.Label(rect, text, style);
	}

	public static void LocalizationLabel(Vector4 rect, string ids, GUIStyle style, float fontRatio)
	{
		Label(rect.CalculateRect(), LocalizationString(ids), style, fontRatio);
	}

	public static bool LocalizationButton(Vector4 rect, string ids, GUIStyle style)
	{
		Rect r = rect.CalculateRect();
		style.fontSize = (int)(r.height / 2);
		return GUI.Button(r, LocalizationString(ids), style);
	}
}
