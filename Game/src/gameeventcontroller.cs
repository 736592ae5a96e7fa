/*
 * Runs every quest in EventsList each frame and draws the quest icons and the open quest window.
 * Start calls Init on each event. Update creates behaviors once args exist, then rebuilds
 * activeGameEvents by skipping completed events, auto-completing pre-complete ones, checking the
 * dependency lists, and counting timeoutDurationElapsed down until an event enters its display
 * range. OnGUI lays out one button per active event, slid in by that same timer through
 * QuestHover, and opens DrawActiveQuest for the clicked event; the window's button accepts,
 * completes or closes the quest. The static selectedEvent and AllactiveGameEvents are shared
 * across all instances.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameEventController : MonoBehaviour
{
	public RandomQuests randomQuests;
	public float waitAcceptTime = 300f;
	[SerializeField]
	public List<GameEvent> EventsList;
	public List<GameEvent> activeGameEvents;

	public List<GameEvent> AllActiveGameEvents = new List<GameEvent>();

	public GUIStyle questDefaultStyle;
	public GUIStyle questCompleteStyle;
	public GUIStyle questInfoStyle;
	public Texture backMainTexture;
	public Texture preCompleteTexture;
	public Texture newQuestTexture;
	public GUIStyle closeButtonStyle;
	public static GameEvent selectedEvent;
	public GUIStyle awardStyle;
	public GUIStyle showArrowStyle;
	public GUIStyle showArrowTextStyle;
	public Vector4 mainQuestWindow = new Vector4(0.25f,0.25f,0.25f,0.25f);
	public Rect buttonRect = new Rect(0.01f, 0.01f, 0.02f, 0.02f);
	public Vector2 characterSize = new Vector2(0.37f, 0.9f);
	public Vector3 questInfoPadding = new Vector3(0.2f, 0.3f, 0.12f);
	public Vector3 closeButtonSize = new Vector3(0.25f, 0.9f, 0.1f);
	public int completePadding = 20;
	/// <summary>
	/// Upper bound for the slide timer in QuestHover, and the exact value at which OnGUI plays the
	/// begin sound.
	/// </summary>
	float _maxQuestPadding = 0.1f;
	public float awardRatio = 2f;
	public float awardPaddingX = 5;
	float showArrowTextRatio = 1.5f;

	private void Start() {
		foreach (var item in EventsList) {
			item.Init(waitAcceptTime);
		}
	}

	public static List<GameEvent> AllactiveGameEvents = new List<GameEvent>();

	private void Update() {
		// Points the instance field at the shared static list so the field reflects it.
		AllActiveGameEvents = AllactiveGameEvents;
		foreach (var item in EventsList) {
			// A behavior is created once, on the first frame its args are set; inst stops this
			// from repeating.
			if (!item.inst && item.args != null )
			{
				item.instEvent();
				item.inst = true;
			}
		}
		activeGameEvents = new List<GameEvent>();
		foreach (var _curQuestGameEvent in EventsList) {
			if (_curQuestGameEvent.isComplete) continue;
			// Умный квест который выполняется сразу
			if ((_curQuestGameEvent.isPreComplete)&&(_curQuestGameEvent.isAutoComplete)) {
				_curQuestGameEvent.isComplete = true;
				continue;
			}
			if (_curQuestGameEvent.isPreComplete) {
				activeGameEvents.Add(_curQuestGameEvent);
				continue;
			}
			// Both lists hold indices into EventsList. An event is marked complete as soon as any
			// event in eventUndependence is complete; otherwise it waits until every event in
			// eventDependence is complete.
			bool isDepend =
				!_curQuestGameEvent.eventUndependence
					.Any(i => EventsList[i].isComplete);
			if (isDepend)
				isDepend = 
					!_curQuestGameEvent.eventDependence
						.Any(i => !EventsList[i].isComplete);
			else 
				_curQuestGameEvent.isComplete = true;

			if (isDepend) {
				// Only one hotel quest may be active at a time: the first one to come within range
				// claims HotelRepeat.isQuestOn, and any other is pushed back to its starting
				// timeout.
				if ((_curQuestGameEvent.timeoutDurationElapsed <= 5)&&(_curQuestGameEvent.hotelQuest)) {
					if (HotelRepeat.isQuestOn) {
						if (!_curQuestGameEvent.activeHotelQuest) {
							_curQuestGameEvent.Reset();
						}
					} else {
						HotelRepeat.isQuestOn = true;
						_curQuestGameEvent.activeHotelQuest = true;
					}
				}
					
				// Events whose timer is at or below 1 are shown. The timer keeps falling only
				// while it is above _maxQuestPadding, so at the default it goes from 1 down to
				// about 0.1 and stops there instead of reaching zero.
				if (_curQuestGameEvent.timeoutDurationElapsed <= 1) {
					if (_curQuestGameEvent.timeoutDurationElapsed > _maxQuestPadding) {
						_curQuestGameEvent.timeoutDurationElapsed-=Time.deltaTime;
						if (!AllactiveGameEvents.Contains(_curQuestGameEvent)) 
							AllactiveGameEvents.Add(_curQuestGameEvent);	
					}
					// The behavior is polled every frame, but only after the player has accepted
					// the quest.
					if (_curQuestGameEvent.isOn) {
						_curQuestGameEvent.InvokeEvent();
					}
					// While an extrasensory quest waits for acceptance, the global flag is set and
					// the counter grows on every such frame.
					if (_curQuestGameEvent.extrasensoryQuest&&(!_curQuestGameEvent.isOn)) {
						SystemVars.ExtrasensoryQuestActivated = true;
						Finished.espertime++;
					}
					activeGameEvents.Add(_curQuestGameEvent);
				} else {
					_curQuestGameEvent.timeoutDurationElapsed-=Time.deltaTime;
					if (!AllactiveGameEvents.Contains(_curQuestGameEvent)) 
						AllactiveGameEvents.Add(_curQuestGameEvent);	
				}				
			}
		}
	}	
	
	private void QuestHover(bool hover, GameEvent gameEvent) {
		// While the icon is hovered, its timer runs down toward 0; otherwise it climbs back to
		// _maxQuestPadding. Both directions are clamped, and because OnGUI offsets the icon by
		// this timer, hovering slides the icon fully into view.
		if (hover & gameEvent.timeoutDurationElapsed > 0) {
			if (!AllactiveGameEvents.Contains(gameEvent)) 
				AllactiveGameEvents.Add(gameEvent);	
			gameEvent.timeoutDurationElapsed -= Time.deltaTime;
			gameEvent.timeoutDurationElapsed = Mathf.Max(0f, gameEvent.timeoutDurationElapsed);
		}
		else if (!hover && gameEvent.timeoutDurationElapsed < _maxQuestPadding) {
			if (!AllactiveGameEvents.Contains(gameEvent)) 
				AllactiveGameEvents.Add(gameEvent);	
			gameEvent.timeoutDurationElapsed += Time.deltaTime;
			gameEvent.timeoutDurationElapsed = Mathf.Min(_maxQuestPadding, gameEvent.timeoutDurationElapsed);
		}
	}


	private void OnGUI() {
		GUI.depth = 9;

		// Buttons are square: both their width and their height come from Screen.width *
		// buttonRect.width.
		Rect r = new Rect(Screen.width*buttonRect.x, Screen.height*buttonRect.y, Screen.width*buttonRect.width, Screen.width*buttonRect.width);
		foreach (var item in GameObjectsDictionaryLinks.Links.gameEventController.activeGameEvents) {
			if (!item.showInGUI)
				continue;
			if ( item.isPreComplete && item.isAutoComplete)
				continue;
			// Shifts the icon left by timer t: at t=0 it sits at the base x, and at t=1 it sits a
			// full height left of the screen edge. For example, base 10, height 20 and t=0.1 give
			// 9 - 2 = 7.
			r.x = r.x * ( 1 - Mathf.Max(0f, item.timeoutDurationElapsed) ) - r.height * Mathf.Max(0f, item.timeoutDurationElapsed);
			if (!InGameGUI.NoActive.Contains(r))
				InGameGUI.NoActive.Add(r);
			// Exact float comparison: the sound plays on a frame where the timer equals
			// _maxQuestPadding, a value that QuestHover's clamp produces exactly.
			if (item.timeoutDurationElapsed == _maxQuestPadding && item.beginSound) {
				Audio.Play (Audio.Type.QuestBegin);
				item.beginSound = false;
			}
			if (GUI.Button(r, new GUIContent( item.iconFaceTexture, LocalizationVars.Instance.localizationStory.GetString(item.description)), item.isPreComplete ? questCompleteStyle : questDefaultStyle)) {
				BuildingsGUI.HideAllMenus();
				selectedEvent = item;
			}
			if (!item.isOn) {
				GUI.DrawTexture(new Rect(r.x - completePadding, r.y - completePadding, r.width + completePadding * 2, r.height + completePadding * 2), newQuestTexture);
			} else if (item.isPreComplete) {
				if (item.endSound) {
					Audio.Play (Audio.Type.QuestEnd);
					item.endSound = false;
				}
				GUI.DrawTexture(new Rect(r.x - completePadding, r.y - completePadding, r.width + completePadding * 2, r.height + completePadding * 2), preCompleteTexture);
			}
			// GUI coordinates run top-down, so the mouse y is flipped before the hit test.
			QuestHover(r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)), item);
			r.y += r.height + completePadding + 5;
			// x was overwritten by the slide offset, so it is restored from buttonRect for the
			// next icon.
			r.x = Screen.width * buttonRect.x;
		}
		// The game stays paused while the window is open. When DrawActiveQuest reports its button
		// pressed, the quest is accepted if it is not on, completed if it is pre-complete, and
		// otherwise just closed.
		if (selectedEvent != null) {
			GamePause.Pause (false);
			bool active = DrawActiveQuest();
			if (!active) {
				if (!selectedEvent.isOn) {
					selectedEvent.isOn = true;
				}
				else if (selectedEvent.isPreComplete) {
					selectedEvent.CompleteQuest();
				}
				selectedEvent = null;
				GamePause.Unpause();
			}
		}
		TooltipGUI.tooltipString.quests = GUI.tooltip;
	}

	private bool DrawActiveQuest() {
		// The window height is a fraction of the screen height, and its width is 1.7 times that
		// height.
		float questInfoHeight = Screen.height * mainQuestWindow.w;
		float questInfoWidth = questInfoHeight * 1.7f;
		float questInfoX = (Screen.width / 2) - (Screen.width * mainQuestWindow.w) / 2f;
		float questInfoY = (Screen.height * mainQuestWindow.y);
		Rect WindowRect = new Rect(questInfoX, questInfoY, questInfoWidth, questInfoHeight);
		GUI.Box(WindowRect, string.Empty, GUIStyle.none);
		GUI.DrawTexture(WindowRect, backMainTexture);
		GUI.BeginGroup(WindowRect);
		Rect characterRect = new Rect(0f, 0, WindowRect.width * characterSize.x, WindowRect.height * characterSize.y);
		if (selectedEvent.characterTexture != null) {
			GUI.DrawTexture(characterRect, selectedEvent.characterTexture);
		}
		// A '|' in localized text marks a line break.
		string messageLabel = LocalizationVars.Instance.localizationStory.GetString(selectedEvent.description).Replace("|", "\n");
		messageLabel += "\n\n" + LocalizationVars.Instance.localizationStory.GetString(selectedEvent.isPreComplete ? selectedEvent.endQuestDialog : selectedEvent.beginQuestDialog).Replace("|", "\n");

		if (selectedEvent.hotelQuest) {
			// Hotel quests append the DataCommentIds text without the blank-line separator used
			// for the plain comment.
			messageLabel += selectedEvent.commentIds.Text.Replace("|", "\n");
		}
		else
			messageLabel += "\n\n" + selectedEvent.comment.Replace("|", "\n");

		Rect infoRect = new Rect(characterRect.width, 0, WindowRect.width - characterRect.width, WindowRect.height);
		GUI.BeginGroup(infoRect);
		float paddingX = infoRect.width * questInfoPadding.x;
		float paddingY = infoRect.height * questInfoPadding.y;
		float paddingYbutton = infoRect.height * questInfoPadding.z;
		Rect questInfoLabel = new Rect(0, paddingY, infoRect.width - paddingX, infoRect.height - paddingY - paddingYbutton);
		// The message height is measured so that the reward heading and icons start right below
		// the text.
		float messageHeight = questInfoStyle.CalcHeight(new GUIContent(messageLabel), questInfoLabel.width);
		GUI.Label(new Rect(questInfoLabel) {height = messageHeight},
			messageLabel, questInfoStyle);
		Rect _rect = new Rect(questInfoLabel);
		_rect.y = _rect.y + messageHeight;
		_rect.height = _rect.height - messageHeight;
			GUI.Label (new Rect(_rect.x,_rect.y,_rect.width,30f), LocalizationVars.Instance.localizationStrings.GetString ("ids_reward"), questInfoStyle);
			_rect.y += 30f;
			_rect.height -=30f;

		// The bottom 30 pixels of the remaining area become the arrow row: a 5-pixel gap, then a
		// 25-pixel row whose toggle is a square as tall as the row and whose label fills the rest.
		Rect rectForImage = new Rect (_rect);
		_rect.height -= 30f;
		rectForImage.y = _rect.y + _rect.height + 5f;
		rectForImage.height = rectForImage.height - _rect.height - 5f;
		string showTooltip = LocalizationVars.Instance.localizationStrings.GetString ("ids_showarrow");
		// The toggle and its label are drawn only when the quest has arrow targets.
		if (selectedEvent.arrowPointGameObject.Count > 0) {
			selectedEvent.showArrow = GUI.Toggle (new Rect (rectForImage.x, rectForImage.y, rectForImage.height, rectForImage.height), selectedEvent.showArrow, new GUIContent(string.Empty, showTooltip), showArrowStyle);
		}
		rectForImage.x += rectForImage.height;
		rectForImage.width -= rectForImage.height;

		showArrowTextStyle.fontSize = Mathf.RoundToInt(Mathf.Min(rectForImage.width,rectForImage.height)/showArrowTextRatio);
		if (selectedEvent.arrowPointGameObject.Count > 0) {
			GUI.Label (rectForImage, showTooltip, showArrowTextStyle);
		}
		_rect.x += awardPaddingX;
		_rect.width -= awardPaddingX;

		// Each reward row is at most 50 pixels tall and otherwise shares the height evenly; e.g.
		// 120 pixels and 4 rewards give rows of 30. With no rewards, the float division gives
		// infinity and Min yields 50.
		Rect awardsRect = new Rect(0, 0, _rect.width, Mathf.Min(50, _rect.height / selectedEvent.rewardProducts.Count));
		GUI.BeginGroup(_rect);
		foreach (var item in selectedEvent.rewardProducts) {
			awardStyle.fontSize = Mathf.RoundToInt(Mathf.Min(awardsRect.width,awardsRect.height)/awardRatio);
			GUI.Label(awardsRect, new GUIContent("x" + item.Amount, GameVars.Instance.products.getTexture(item.Type)), awardStyle);
			awardsRect.y += awardsRect.height;
		}	

		// Closes the reward, info and window groups opened above, in reverse order.
		GUI.EndGroup();
		GUI.EndGroup();
		GUI.EndGroup();
		string buttonString = "ids_close";
		// The button label follows the quest state: accept before the quest is on, complete when
		// it is pre-complete, and close otherwise.
		if (!selectedEvent.isOn) {
			buttonString = "ids_questAccept";
		} else if (selectedEvent.isPreComplete) {
			buttonString = "ids_questComplete";
		}
		buttonString = LocalizationVars.Instance.localizationStrings.GetFirstCapitalString(buttonString);
		float closeButtonWidth = WindowRect.width * closeButtonSize.x;
		Rect closeButtonRect = new Rect(WindowRect.x + WindowRect.width / 2f - closeButtonWidth / 2f,
			                       WindowRect.y + WindowRect.height - WindowRect.height * closeButtonSize.y,
			                       closeButtonWidth, WindowRect.height * closeButtonSize.z);
		closeButtonStyle.fontSize = Mathf.RoundToInt(Mathf.Min(closeButtonRect.width, closeButtonRect.height) / 2f);
		// Returns false only on a click, which OnGUI takes as the signal to act and then close the
		// window.
		if (GUI.Button(closeButtonRect, buttonString, closeButtonStyle)) {
			return false;
		}
		if (Debug.isDebugBuild && selectedEvent.isOn) {
			closeButtonRect.x += closeButtonRect.width;
		}
		return true;
	}
}
