/*
 * Holds two progress-counting quest steps that save their count through ArgsEvent and restore it
 * from the first slot in startArgsEvent. One counts ore received and shows progress in the event
 * comment. The other completes once a bridge-building technology is learned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Questevent_Gather20Ore : IQuestEvent
{
    private const int QuestProductCount = 15;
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

		// The format receives the current count and the target of 15.
		eGameEvent.comment = string.Format(LocalizationVars.Instance.localizationStory.GetString("ids_gatherore2comment"), _questProductAvailable, QuestProductCount);

		if (_questProductAvailable >= QuestProductCount)
		{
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
		if (product is Products.ProductTypes && (Products.ProductTypes) product == Products.ProductTypes.Ore)
		{
            _questProductAvailable += Mathf.Max(0, count);
			// Keeps the count between 0 and 15. For example, 13 plus 5 gives 18, which is stored
			// as 15 and completes on the next call.
			_questProductAvailable = Mathf.Min(Mathf.Max(0, _questProductAvailable), QuestProductCount);
		}
	}
}

public class QuestEvent_Bridgebuilding2lvl : IQuestEvent
{
	private const int QuestProductCount = 1;
	private List<object> args;
	private int _questProductAvailable;
	private bool _dialog;
	private Technology.TechnologyType needTechType = Technology.TechnologyType.Bridgebuilding2lvl;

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

			// If the technology is already learned when the step starts, the count jumps to the
			// target and the step completes in this same call.
			if (GameVars.Instance.technology.IsLearned(needTechType))
				_questProductAvailable = QuestProductCount;
		}
		
		if (_questProductAvailable >= QuestProductCount)
		{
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
		// Technologies arrive through the product event. Any matching event adds its count without
		// clamping, so a single event with count 1 reaches the target.
		if (product is Technology.TechnologyType && (Technology.TechnologyType) product == needTechType)
			_questProductAvailable += count;
	}
}
