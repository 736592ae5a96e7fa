/*
 * Holds the data and runtime state of one quest, and links it to a quest behavior object created
 * by reflection from the name of the assigned Script asset. Init stores the accept wait time and
 * remembers the starting timeout so the parameterless Reset can restore it. instEvent or
 * InvokeEvent create the behavior on first need and pass args when present; InvokeEvent then asks
 * the behavior whether the quest is done and stores the answer in isPreComplete. CompleteQuest
 * grants rewards and the achievement, then lets PostComplete decide whether the quest ends or is
 * rearmed.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;

[Serializable]
public class GameEvent
{
	public string name = "no name";
	public string description = "no desc";
	public string comment = "no comment";

	[SerializeField]
	public string GUID;

	public bool inst = false;
	public bool beginSound = true;
	public bool endSound = true;
	public bool isOn;
	public bool isAutoComplete;
	public UnityEngine.Object Script;
	public bool isComplete;
	public bool isPreComplete;  // Если квест надо выполнить еще хоть разок - это третье состояние
	public bool keepOn;  //keep on after complete
	// Разные параметры события
	public float timeoutDurationElapsed;
	public bool showInGUI;
	public float timeEvent;
	public bool isTimeEvent;
	public List<GameObject> objectsForEvent;
	public List<int> eventDependence;
	public List<int> eventUndependence;
	public List<Products.ProductItem> rewardProducts;
	public List<Products.ProductItem> bonusRewardProducts;
	public Achievements.AchievementType achievementType;
	public string beginQuestDialog = "ids_qB";
	public string endQuestDialog = "ids_qE";
	public Texture iconFaceTexture;
	public Texture characterTexture;
	public bool showArrow = true;
	public List<GameObject> arrowPointGameObject;
	/// <summary>
	/// Starting value of timeoutDurationElapsed, captured in Init and restored by the parameterless
	/// Reset.
	/// </summary>
	float _timeoutDurationTime;

	[Serializable]
	public class DataCommentIds
	{
		public Souvenir.SouvenirItem _typeSouvs;
		public Products.ProductTypes _typeRecipe;
		public Theatre.PartyType _typeParty;
		public int numType;
		string strType;
		public int count;

		public string Text{
			get{
				// numType picks the name source: 0 souvenir, 1 recipe, 2 party; any other value
				// leaves strType from an earlier call, or null.
				switch (numType) {
				case 0:
					strType =  Souvenir.GetLocalizationString (_typeSouvs);
					break;
				case 1:
					strType =  Products.GetLocalizationString(_typeRecipe);
					break;
				case 2:
					strType =  Theatre.GetLocalizationString (_typeParty);
					break;
				}
				// Party comments format only the name, while the others format count, the constant
				// 3 and the name.
				if (numType == 2) {
					return string.Format(LocalizationVars.Instance.localizationStory.GetString ("ids_repeatpartycomment"), strType);
				}

				return string.Format(LocalizationVars.Instance.localizationStory.GetString ("ids_repeathotelcomment"), count, 3, strType);
			}
		}
	}

	public DataCommentIds commentIds;

	IQuestEvent _questEvent;

	float _waitAcceptTime;
	float _waitAcceptTimeElapsed;

	public bool extrasensoryQuest;

	public bool hotelQuest;
	public bool activeHotelQuest;

	public GameEvent() {
		// Инициализируем объекты
		Script = null;
		isComplete = false;
		timeoutDurationElapsed = 0;
		timeEvent = 0;
		isTimeEvent = false;
		objectsForEvent = new List<GameObject>();
		eventDependence = new List<int>();
		eventUndependence = new List<int>();

		// A new instance gets a fresh id here; Init repeats the check for instances restored with
		// an empty GUID.
		if (string.IsNullOrEmpty(GUID)) {
			GUID = Guid.NewGuid().ToString();
		}
	}

	public List<object> ArgsEvent () {
		if (_questEvent != null) {
			return _questEvent.ArgsEvent ();
		}
		return null;
	}
	/// <summary>
	/// Загрузочная функция.
	/// </summary>
	public void Init(float waitAcceptTime) {
		_waitAcceptTime = waitAcceptTime;
		_timeoutDurationTime = timeoutDurationElapsed;

		if (string.IsNullOrEmpty(GUID)) {
			GUID = Guid.NewGuid().ToString();
		}
	}
	/// <summary>
	/// Шаг события
	/// </summary>
	public void instEvent () {
		if (_questEvent == null) {
			if (Script != null) {
				// The behavior class is looked up by the asset's name; if it is not found or does
				// not implement IQuestEvent, _questEvent stays null and creation is retried on the
				// next call.
				System.Type questType = System.Type.GetType(Script.name);
				if (questType != null) {
					IQuestEvent questEvent = System.Activator.CreateInstance(questType) as IQuestEvent;
					if (questEvent != null) {
						if (args != null) {
							questEvent.startArgsEvent (args, this);
						}					
						_questEvent = questEvent;
					}
				}
			} else {
				Debug.LogError("Event script is not set!");
			}
		}
	}

	public bool InvokeEvent ()
	{
		if (_questEvent == null) {
			if (Script != null) {
				System.Type questType = System.Type.GetType (Script.name);
				if (questType != null) {
					IQuestEvent questEvent = System.Activator.CreateInstance (questType) as IQuestEvent;
					if (questEvent != null) {
						if (args != null) {
							questEvent.startArgsEvent (args, this);
						}					
						_questEvent = questEvent;
					}
				}
			} else {
				Debug.LogError ("Event script is not set!");
				// Unlike instEvent, a missing Script returns false here without touching
				// isPreComplete.
				return false;
			}
		}
		Boolean result = false;
		try {
			if (_questEvent != null) {
				result = _questEvent.StartEvent(this);
			}
		} catch {
			Debug.LogError ("Error StartEvent" + name + " " + Script.name);
			// A StartEvent that throws is treated as finished, so the quest becomes pre-complete.
			result = true;
		}
		isPreComplete = result;
		return result;
	}

	public List<System.Object> args;

	/// <summary>
	/// WaitOn
	/// </summary>	
	public void WaitOn() {
        _waitAcceptTimeElapsed += Time.deltaTime;
        // Once the accumulated wait reaches _waitAcceptTime, the timeout is set to a tenth of it;
        // e.g. the controller's default of 300 gives 30.
        if (_waitAcceptTimeElapsed >= _waitAcceptTime)
        {
            Reset(_waitAcceptTime / 10f);
            _waitAcceptTimeElapsed = 0;
        }

	}


	public void CompleteQuest ()
	{
		GameVars.Instance.products.AddProduct (rewardProducts);
		// Log missed time quests
		// if quest hasn't timer (timer=0) and goes from update - time quest achieviement failed
		if (timeEvent <= 0) {
			GameVars.Instance.isTimeQuestAchieviementFailed = true;
		}
		GameVars.Instance.achievements.GetAchieviement (achievementType);
		
		isComplete = true;

		// Reset extrasenory activated
		if (extrasensoryQuest) {
			SystemVars.ExtrasensoryQuestActivated = false;
		}
		try {
            if (_questEvent != null)
            {
                // True drops the behavior so a new one is created next time; false keeps it and
                // rearms the quest: not complete, comment cleared, timeout restored, and switched
                // off unless keepOn.
                if (_questEvent.PostComplete())
                {
                    _questEvent = null;
                }
                else
                {
                    comment = string.Empty;
                    if (!keepOn)
                    {
                        isOn = false;
                    }
                    isPreComplete = false;
                    isComplete = false;
                    Reset();
                }
            }
            else
            {
                Debug.LogError("_questEvent=null " + name);
            }
		} catch (NotImplementedException)  {
			// A NotImplementedException from PostComplete drops the behavior except for one named
			// script, and the quest stays marked complete.
			if (Script.name!="QuestEvent_foodSkelet0") {
				_questEvent = null;
			}
		}
	}

	public void Reset() {
		timeoutDurationElapsed = _timeoutDurationTime;
	}

	public void Reset(float time) {
		timeoutDurationElapsed = time;
	}
}
