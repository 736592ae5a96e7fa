/*
 * Tracks four house ids and completes once three of them reach level 1. The first call subscribes
 * to level-up events, seeds levels from the existing buildings and sets the building menu values.
 * Every call recounts, writes the progress into the event comment and, on success, unsubscribes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestEvent_Upgrade2Houses : IQuestEvent
{
	private const int UpgradeCount = 3;
	private const int QuestNeedLvl = 1;
	private List<object> args;
	private bool _dialog;
	private Dictionary<BaseBuilding.BuildingId, int> _buildingLevels = new Dictionary<BaseBuilding.BuildingId, int>() {
		{BaseBuilding.BuildingId.house1, 0},
		{BaseBuilding.BuildingId.house2, 0},
		{BaseBuilding.BuildingId.house3, 0},
		{BaseBuilding.BuildingId.house4, 0}
    };

	public List<object> ArgsEvent()
	{
		return (null);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		if (!_dialog)
		{
			_dialog = true;
			GameVars.Instance.BuildLevelupEvent += BuildLevelupEvent;

			foreach (BaseBuilding building in SystemVars.Instance.BuildingList)
			{
				if (_buildingLevels.ContainsKey(building.buildingId))
					_buildingLevels[building.buildingId] = building.BuildingLevel;
			}

			buildingMenu.buildOpen = 2;
			buildingMenu.positionOpen = 1;
		}

		// Recounted from the dictionary on every call, so progress reflects both seeded levels and
		// later level-ups. For example, levels 1, 2, 0 and 1 give a count of 3 and complete.
		int lvlUpCounter = 0;

		foreach (int level in _buildingLevels.Values)
		{
			if (level >= QuestNeedLvl)
				lvlUpCounter++;
		}

		// The localized format receives the number of houses at the needed level first and the
		// target of 3 second.
		eGameEvent.comment = string.Format(LocalizationVars.Instance.localizationStory.GetString("ids_upgrade3house2comment"), lvlUpCounter, UpgradeCount);

		if (lvlUpCounter >= UpgradeCount)
		{
			GameVars.Instance.BuildLevelupEvent -= BuildLevelupEvent;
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
		if (_buildingLevels.ContainsKey(buildingId))
		{
			_buildingLevels[buildingId] = lvl;
		}
	}
}
