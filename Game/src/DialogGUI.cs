/*
 * Shows the front entry of the static DialogStructure.dialogList queue as a portrait with a text
 * box, on the left or mirrored onto the right of the screen. Start must fill the portrait
 * dictionary before the first OnGUI, because CheckAnotherInterlocutor looks portraits up in it.
 * Each OnGUI frame, CheckAnotherInterlocutor picks the portrait, and DrawDialog draws the entry
 * and handles closing it. Closing removes the entry and clears the cached text, portraits and
 * centered character, so the next entry is set up on a later frame. Update runs a six-second timer
 * that closes the entry as if it had been clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DialogGUI : MonoBehaviour
{
	public Rect dialogRectPercentage = new Rect(0.05f, 0.5f, 0.2f, 0.3f);

	public GUIStyle dialogTextStyle;

	public Texture textholderTexture;

	public List<DialogStructure.CharacterTexture> characterPortraits;

	private Dictionary<DialogStructure.Characters, Texture> _dictionaryCharacterTexture = new Dictionary<DialogStructure.Characters, Texture>();

	public Vector4 dialogTextRectPercentage;

	public GUIStyle closeStyle;

	public Vector4 closeRect;

	private Vector2 _screenSize = Vector2.zero;

	private string _textToShow;

	private KeyValuePair<Texture, Texture> _interlocutors = new KeyValuePair<Texture, Texture>(null, null);

	private BaseCharacter _centeredCharacter;

	private PictureAnimation _talkAnimation;

	private float timer = 6f;

	public void Start()
	{
		foreach (DialogStructure.CharacterTexture current in this.characterPortraits)
		{
			// Dictionary.Add throws if two portraits are listed for the same character.
			this._dictionaryCharacterTexture.Add(current.character, current.texture);
		}
	}

	private void Update()
	{
		if (GamePause.isStop)
		{
			return;
		}
		// The countdown runs only while a dialog is queued, the character GUI is hidden and the
		// window has focus.
		if (timer > 0 && DialogStructure.dialogList.Count > 0 && !(CharacterGui.isShowing) && WinAPI.isFocus)
			timer -= Time.deltaTime;
	}

	private void OnGUI()
	{
		// While the game is stopped, the front entry is drawn only if it is marked noStop.
		if (GamePause.isStop && DialogStructure.dialogList.Count > 0 && !(DialogStructure.dialogList [0].noStop))
			return;
		
		// GUI controls are disabled while the game is paused with its menu open.
		GUI.enabled = (!GamePause._withMenu || !GamePause.isPause);
		if (DialogStructure.dialogList.Count > 0 && !CharacterGui.isShowing)
		{
			if (this._interlocutors.Key == null || this._interlocutors.Value == null)
			{
				this.CheckAnotherInterlocutor();
			}
			// The box width comes from its height times 0.686. For example, on a 1920x1080 screen
			// with height 0.3, the box is 324 px tall and about 222 px wide, placed at (96, 540).
			Rect areaR = new Rect(Screen.width * this.dialogRectPercentage.x, Screen.height * this.dialogRectPercentage.y, Screen.height * this.dialogRectPercentage.height * 0.686f, Screen.height * this.dialogRectPercentage.height);
			Rect portraitR = new Rect(0f, 0f, areaR.width, areaR.height);
			// This rect starts at the right edge with a negative width, so the portrait is drawn
			// mirrored for the right-hand speaker.
			Rect portraitR2 = new Rect(areaR.width, 0f, -areaR.width, areaR.height);
			Rect mainDialogRect = areaR;
			// This is the same box reflected to the right side of the screen.
			Rect anotherDialogRect = new Rect(Screen.width - areaR.width - areaR.x, areaR.y, areaR.width, areaR.height);
			Rect closeButtonRect = UI.CalculateRect(this.closeRect, areaR);
			if (this._interlocutors.Key != null)
			{
				if (DialogStructure.dialogList[0].block)
				{
					GUI.depth = 8;
					closeButtonRect.x += mainDialogRect.x;
					closeButtonRect.y += mainDialogRect.y;
					// Input.mousePosition counts y from the bottom, so y is flipped into GUI
					// coordinates. The invisible full-screen button then absorbs clicks outside
					// the close button.
					if (!closeButtonRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					{
						GUI.Button(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty, new GUIStyle());
					}
				}
				this.DrawDialog(mainDialogRect, portraitR, areaR, DialogStructure.dialogList[0].isLeft, this._interlocutors.Key);
			}
			if (this._interlocutors.Value != null)
			{
				if (DialogStructure.dialogList[0].block)
				{
					GUI.depth = 8;
					closeButtonRect.x += anotherDialogRect.x;
					closeButtonRect.y += anotherDialogRect.y;
					if (!closeButtonRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					{
						GUI.Button(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty, new GUIStyle());
					}
				}
				this.DrawDialog(anotherDialogRect, portraitR2, areaR, !DialogStructure.dialogList[0].isLeft, this._interlocutors.Value);
			}
		}
		else if (DialogStructure.hideGUI)
		{
			DialogStructure.hideGUI = false;
		}
	}

	private void DrawDialog(Rect areaR, Rect portraitR, Rect dialogRect, bool isActive, Texture texture)
	{
		try
		{
			GUILayout.BeginArea(areaR);
			GUI.DrawTexture(portraitR, texture);
			// The text box fills the lower half of the dialog box.
			Rect textRect = new Rect(0f, dialogRect.height * 0.5f, dialogRect.width, dialogRect.height * 0.5f);
			if (isActive)
			{
				GUI.DrawTexture(textRect, this.textholderTexture);
			}
			textRect = UI.CalculateRect(this.dialogTextRectPercentage, textRect);
			// The cached text is reloaded when it is empty or when the screen size differs from
			// _screenSize.
			if (string.IsNullOrEmpty(this._textToShow) || (int)this._screenSize.x != Screen.width || (int)this._screenSize.y != Screen.height)
			{
				this._textToShow = DialogStructure.dialogList[0].text;
				// The speaker is looked up again when none is set yet or when its questId no
				// longer matches the front entry's id.
				if (this._centeredCharacter == null || (this._centeredCharacter != null && this._centeredCharacter.questId != DialogStructure.dialogList[0].id))
				{
					this.CenterCamera();
				}
			}
			if (isActive)
			{
				// Font size scales with the text box width. For example, a 200 px wide box gives
				// 10.
				dialogTextStyle.fontSize = (int)(textRect.width / 20f);
				GUI.Label(textRect, this._textToShow, this.dialogTextStyle);
			}
			GUILayout.EndArea();
		}
		catch
		{
		}
		if (isActive)
		{
			if (!DialogStructure.dialogList[0].AutoClose)
			{
				GUIStyle closeButtonStyle = new GUIStyle(this.dialogTextStyle);
				Rect closeButtonRect = new Rect(0f, 0f, dialogRect.width, dialogRect.height);
				string closeButtonText = string.Empty;
				// Tutorial entries pause the game and cover the screen with the picture loaded
				// from Resources at picPath, when one exists.
				if (DialogStructure.dialogList[0].isTutorial)
				{
					closeButtonRect = UI.CalculateRect(this.closeRect, dialogRect);
					this.closeStyle.fontSize = (int)(closeButtonRect.height / 2f);
					closeButtonStyle = this.closeStyle;
					closeButtonText = LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_close");
					if (!GamePause.isPause)
						GamePause.Pause (false);
					Texture picTexture = Resources.Load(DialogStructure.dialogList[0].picPath) as Texture;
					if (picTexture != null)
					{
						GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), picTexture);
					}
				}
				closeButtonRect = UI.CalculateRect(this.closeRect, dialogRect);
				this.closeStyle.fontSize = (int)(closeButtonRect.height / 2f);
				closeButtonStyle = this.closeStyle;
				closeButtonText = LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_close");
				
				try
				{
					GUILayout.BeginArea(areaR);
					// A click or an expired timer closes the entry. The entry leaves the queue,
					// the game unpauses once the queue is empty, the speaker animation is hidden,
					// and the timer is reset to six seconds.
					if (GUI.Button(closeButtonRect, closeButtonText, closeButtonStyle) || timer <= 0f)
					{
						DialogStructure.dialogList[0].text = string.Empty;
						if (string.IsNullOrEmpty(DialogStructure.dialogList[0].text))
						{
							DialogStructure.dialogList.RemoveAt(0);
							if (DialogStructure.dialogList.Count <= 0)
							{
								GamePause.Unpause();
							}
							if (this._talkAnimation != null)
							{
								this._talkAnimation.Hide();
								this._talkAnimation = null;
							}
							this._centeredCharacter = null;
							this._interlocutors = new KeyValuePair<Texture, Texture>(null, null);
						}
						this._textToShow = string.Empty;
						timer = 6f;
					}
					GUILayout.EndArea();
				}
				catch
				{
				}
			}
			else if (GUI.Button(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty, new GUIStyle()) || timer <= 0f)
			{
				DialogStructure.dialogList[0].text = string.Empty;
				if (string.IsNullOrEmpty(DialogStructure.dialogList[0].text))
				{
					DialogStructure.dialogList.RemoveAt(0);
					if (DialogStructure.dialogList.Count <= 0)
					{
						GamePause.Unpause();
					}
					if (this._talkAnimation != null)
					{
						this._talkAnimation.Hide();
						this._talkAnimation = null;
					}
					this._centeredCharacter = null;
					this._interlocutors = new KeyValuePair<Texture, Texture>(null, null);
				}
				this._textToShow = string.Empty;
				timer = 6f;
			}
		}
	}

	/// <summary>
	/// The loop stops assigning once the first entry has set a portrait, so only that entry's side
	/// gets a texture. A character missing from the portrait list makes the dictionary lookup
	/// throw.
	/// </summary>
	private void CheckAnotherInterlocutor()
	{
		Texture leftPortrait = null;
		Texture rightPortrait = null;
		using (List<DialogStructure>.Enumerator enumerator = DialogStructure.dialogList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				DialogStructure current = enumerator.Current;
				if (leftPortrait == null && rightPortrait == null)
				{
					if (current.isLeft)
					{
						leftPortrait = this._dictionaryCharacterTexture[current.character];
					}
					else
					{
						rightPortrait = this._dictionaryCharacterTexture[current.character];
					}
				}
			}
		}
		this._interlocutors = new KeyValuePair<Texture, Texture>(leftPortrait, rightPortrait);
	}

	/// <summary>
	/// Finds the first quest character whose questId equals the front entry's id and switches the
	/// talking animation to that character's PictureAnimation. A negative id, such as the default
	/// -1, skips the search.
	/// </summary>
	private void CenterCamera()
	{
		if (DialogStructure.dialogList[0].id < 0)
		{
			return;
		}
		using (List<BaseCharacter>.Enumerator enumerator = SystemVars.Instance.QuestCharacterList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				BaseCharacter current = enumerator.Current;
				if (current.isQuest && current.questId == DialogStructure.dialogList[0].id)
				{
					this._centeredCharacter = current;
					if (this._talkAnimation != null)
					{
						this._talkAnimation.Hide();
					}
					this._talkAnimation = this._centeredCharacter.GetComponentInChildren<PictureAnimation>();
					if (this._talkAnimation != null)
					{
						this._talkAnimation.Show();
					}
					return;
				}
			}
		}
	}
}
