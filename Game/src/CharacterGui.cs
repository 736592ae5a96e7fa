using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The introduction card of a character that comes into the story: its picture, name and a few
/// words, shown until the player closes it. Cards asked for while one shows wait their turn;
/// isShowing stays true while any is on screen (dialogs wait for it).
/// </summary>
public class CharacterGui : MonoBehaviour
{
	[Serializable]
	public class CharacterCard
	{
		public Characters character;
		public Texture texture;
	}

	public static bool isShowing;
	private static readonly List<Characters> _queue = new List<Characters>();

	public List<CharacterCard> cards;
	public Texture backGround;
	public GUIStyle nameStyle;
	public GUIStyle textStyle;
	public GUIStyle closeStyle;
	// The card on the screen (UI.CalculateRect), then the picture, name, text and close button as
	// fractions (x, y, width, height) of the card.
	public Vector4 rectCard = new Vector4(2f, 2f, 1.2f, 1.3f);
	public Vector4 rectPicture = new Vector4(0.05f, 0.15f, 0.4f, 0.65f);
	public Vector4 rectName = new Vector4(0.05f, 0.03f, 0.9f, 0.1f);
	public Vector4 rectText = new Vector4(0.5f, 0.15f, 0.45f, 0.65f);
	public Vector4 rectClose = new Vector4(0.35f, 0.85f, 0.3f, 0.1f);
	public float nameRatio = 1.5f;
	public float textRatio = 12f;

	public static void Draw(Characters character)
	{
		if (!_queue.Contains(character))
			_queue.Add(character);
		isShowing = true;
	}

	private void Awake()
	{
		// A new level starts with no card left over from the last one.
		_queue.Clear();
		isShowing = false;
	}

	private void OnGUI()
	{
		if (_queue.Count == 0)
			return;

		Characters character = _queue[0];
		GUI.depth = 5;
		Rect card = rectCard.CalculateRect();
		GUI.DrawTexture(card, backGround);
		GUI.BeginGroup(card);

		GUI.DrawTexture(UI.Part(card, rectPicture), cards.Find(c => c.character == character).texture, ScaleMode.ScaleToFit);

		UI.Label(UI.Part(card, rectName), UI.LocalizationString("ids_character" + character), nameStyle, nameRatio);

		Rect text = UI.Part(card, rectText);
		textStyle.fontSize = Mathf.RoundToInt(text.width / textRatio);
		GUI.Label(text, UI.LocalizationString("ids_character" + character + "info"), textStyle);

		Rect close = UI.Part(card, rectClose);
		closeStyle.fontSize = (int)(close.height / 2);
		if (GUI.Button(close, UI.LocalizationString("ids_close"), closeStyle))
		{
			_queue.RemoveAt(0);
			isShowing = _queue.Count > 0;
		}
		GUI.EndGroup();
	}
}
