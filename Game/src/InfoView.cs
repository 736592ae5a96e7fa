using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Information windows in the shared style that HiddenBonus copies: the hint shown when an idle
/// building site is clicked (onMark), and once for every artifact learned the window of that
/// artifact. artifacts lists those already shown and is saved with the game.
/// </summary>
public class InfoView : MonoBehaviour
{
	public static InfoView Instance;
	public static List<Artifacts.ArtifactTypes> artifacts = new List<Artifacts.ArtifactTypes>();
	public static bool onMark;

	public Texture backgtound;
	public GUIStyle textStyle;
	public GUIStyle ButtonStyle;
	// UI.CalculateRect rects: the window on the screen; the rest inside the window.
	public Vector4 WindowRect = new Vector4(2f, 2f, 1.5f, 1.5f);
	public Vector4 closeButtonRect = new Vector4(2f, 1.12f, 5f, 12f);
	public Vector4 textRect = new Vector4(2f, 1.55f, 1f, 3.5f);
	public Vector4 iconRect = new Vector4(2f, 3f, 3f, 3f);
	public Vector4 titleRect = new Vector4(2f, 9f, 1f, 9f);
	public float fontSize = 10f;
	public float titleRatio = 2f;

	private void Awake()
	{
		Instance = this;
		// The level's save, if any, puts back the artifacts already shown.
		artifacts = new List<Artifacts.ArtifactTypes>();
		onMark = false;
	}

	private void OnGUI()
	{
		if (onMark)
		{
			GUI.depth = 10;
			if (DrawWindow(null, null, UI.LocalizationString("ids_markinfo")))
				onMark = false;
			return;
		}

		foreach (Artifacts.ArtifactItem item in GameVars.Instance.artifacts._artifactLearnedList)
		{
			if (artifacts.Contains(item.type))
				continue;
			GUI.depth = 10;
			if (DrawWindow(Artifacts.GetLocalizationString(item.type), item.GetTexture(),
				UI.LocalizationString("ids_artifactfound") + "\n" + UI.LocalizationString("ids_artifact" + item.type + "tooltip")))
				artifacts.Add(item.type);
			return;
		}
	}

	/// <summary>
	/// Returns true when the window's close button is pressed.
	/// </summary>
	private bool DrawWindow(string title, Texture icon, string text)
	{
		Rect window = UI.CalculateRect(WindowRect);
		GUI.DrawTexture(window, backgtound, ScaleMode.StretchToFill);
		if (!InGameGUI.NoActive.Contains(window)) InGameGUI.NoActive.Add(window);

		UI.BeginGroup(window);
		if (title != null)
			UI.Label(UI.CalculateRect(titleRect), title, textStyle, titleRatio);
		if (icon != null)
			GUI.DrawTexture(UI.CalculateRect(iconRect), icon, ScaleMode.ScaleToFit);
		UI.Label(UI.CalculateRect(textRect), text, textStyle, fontSize);
		bool close = UI.LocalizationButton(closeButtonRect, "ids_close", ButtonStyle);
		UI.EndGroup();
		return close;
	}
}
