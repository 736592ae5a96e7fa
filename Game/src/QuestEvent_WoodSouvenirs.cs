using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts wood souvenirs received since the quest began. The count is saved through ArgsEvent and
/// restored through startArgsEvent in the same first slot. The first call subscribes to product
/// events, and each call updates the event comment. At three, the step removes three wood
/// souvenirs, unlocks the wood souvenir and unsubscribes.
/// </summary>
public class QuestEvent_WoodSouvenirs : IQuestEvent
{
	private const int QuestProductCount = 3;
	private List<object> args;
	private int _questProductAvailable;
	private bool _dialog;

	public List<object> ArgsEvent()
	{
		args = new List<object>();
		args.Add(_questProductAvailable);
		return (args);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
		_questProductAvailable = (int) inputArgs[0];
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		if (!_dialog)
		{
			_dialog = true;
			GameVars.Instance.ProductGetEvent += new GameVars.ProductGetEventHandler(OnProductGetEvent);
		}

		eGameEvent.comment = string.Format(LocalizationVars.Instance.localizationStory.GetString("ids_woodsouvenirscomment"), _questProductAvailable, QuestProductCount);

		if (_questProductAvailable >= QuestProductCount)
		{
			GameVars.Instance.souvenirs.RemoveItem(Souvenir.SouvenirItem.Wood, QuestProductCount);
			Finished.SouvAvailable.Add(Souvenir.SouvenirItem.Wood);
			// Unsubscribing with a fresh delegate works because delegates compare equal when they
			// wrap the same method on the same instance.
			GameVars.Instance.ProductGetEvent -= new GameVars.ProductGetEventHandler(OnProductGetEvent);
			return (true);
		}

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}

	private void OnProductGetEvent(object product, int count)
	{
		if (product is Souvenir.SouvenirItem && (Souvenir.SouvenirItem) product == Souvenir.SouvenirItem.Wood)
		{
			_questProductAvailable += Mathf.Max(0, count);
			_questProductAvailable = Mathf.Max(0, _questProductAvailable);
		}
	}
}
