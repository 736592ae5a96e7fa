/*
 * Completes once the workshop reaches level 1. On the first call, a level restored by
 * startArgsEvent is replaced by the workshop's current level if the workshop is in the building
 * list. After that the level-up handler keeps the level current, and reaching level 1 unsubscribes
 * the handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestEvent_WorkshopUpgrade2 : IQuestEvent
{
	private const int QuestNeedLvl = 1;
	private List<object> args;
	private int _buildingLvl;
	private bool _dialog;

	public List<object> ArgsEvent()
	{
		args = new List<object>();
		args.Add(_buildingLvl);
		return (null);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
		_buildingLvl = (int) inputArgs[0];
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		if (!_dialog)
		{
			_dialog = true;
			GameVars.Instance.BuildLevelupEvent += new GameVars.BuildLevelupEventHandler(BuildLevelupEvent);

			foreach (BaseBuilding building in SystemVars.Instance.BuildingList)
			{
				if (building.buildingId == BaseBuilding.BuildingId.workshop)
					_buildingLvl = building.BuildingLevel;
			}

			buildingMenu.buildOpen = 1;
			buildingMenu.positionOpen = 1;
		}

		// A workshop absent from the building list leaves the restored or zero level in place
		// until a level-up arrives.
		if (_buildingLvl >= QuestNeedLvl)
		{
			GameVars.Instance.BuildLevelupEvent -= new GameVars.BuildLevelupEventHandler(BuildLevelupEvent);
			return (true);
		}

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}

	private void BuildLevelupEvent(BaseBuilding.BuildingId buildingId, int lvl)
	{
		if (buildingId == BaseBuilding.BuildingId.workshop)
			_buildingLvl = lvl;
	}
}
