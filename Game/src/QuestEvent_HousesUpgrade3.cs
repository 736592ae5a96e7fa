/*
 * Completes once at least 4 of the six houses, house1 to house6, are at level 2 or higher. Levels
 * live in a dictionary that is seeded from SystemVars.Instance.BuildingList on the first
 * StartEvent call and updated by the BuildLevelupEvent handler. Each call counts qualifying
 * houses, writes the count and target into the event comment, and unsubscribes on completion. No
 * state goes through ArgsEvent, and startArgsEvent ignores its input.
 */
using System.Collections.Generic;

public class QuestEvent_HousesUpgrade3 : IQuestEvent
{
    private List<object> args;
    const int UpgradeCount = 4;
    const int QuestNeedLvl = 2;
    
    /// <summary>
    /// Fixed key set: both the seeding loop and the handler skip any id not listed here, so the map
    /// keeps exactly these six entries.
    /// </summary>
    private Dictionary<BaseBuilding.BuildingId, int> _buildingLevels = new Dictionary<BaseBuilding.BuildingId, int>()
    {
        { BaseBuilding.BuildingId.house1, 0 },
        { BaseBuilding.BuildingId.house2, 0 },
        { BaseBuilding.BuildingId.house3, 0 },
        { BaseBuilding.BuildingId.house4, 0 },
        { BaseBuilding.BuildingId.house5, 0 },
        { BaseBuilding.BuildingId.house6, 0 },
    };

    
    private bool _dialog;

    public List<object> ArgsEvent()
    {
        return null;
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

            foreach (BaseBuilding sysBuild in SystemVars.Instance.BuildingList)
            {
                if (_buildingLevels.ContainsKey(sysBuild.buildingId))
                {
                    _buildingLevels[sysBuild.buildingId] = sysBuild.BuildingLevel;
                }
            }
            buildingMenu.buildOpen = 2;
            buildingMenu.positionOpen = 1;
        }
        // Recounted from scratch on each call. Levels 2, 3, 1, 2, 0, 2 give a count of 4, which
        // meets UpgradeCount.
        int count = 0;
        foreach (var value in _buildingLevels.Values)
        {
            if (value >= QuestNeedLvl)
            {
                count++;
            }
        }
        eGameEvent.comment = string.Format(LocalizationVars.Instance.localizationStory.GetString("ids_upgrade5house3comment"), count, UpgradeCount);

        if (count >= UpgradeCount)
        {
            GameVars.Instance.BuildLevelupEvent -= BuildLevelupEvent;
            return true;
        }

        return false;
    }

    public bool PostComplete()
    {
        throw new System.NotImplementedException();
    }
    /// <summary>
    /// The handler overwrites rather than keeps the maximum, so a lower reported level for a house
    /// lowers the count.
    /// </summary>
    private void BuildLevelupEvent(BaseBuilding.BuildingId buildingId, int lvl)
    {
        if (_buildingLevels.ContainsKey(buildingId))
        {
            _buildingLevels[buildingId] = lvl;
        }
    }
}
