/*
 * Completes once at least one of mine1 and mine2 is at level 1 or higher. Levels are kept in a
 * two-entry dictionary, seeded from SystemVars.Instance.BuildingList on the first StartEvent call
 * and updated by the BuildLevelupEvent handler. Each call counts qualifying mines, writes the
 * count and target into the event comment, and unsubscribes on completion. Nothing goes through
 * ArgsEvent or startArgsEvent.
 */
using System.Collections.Generic;

public class QuestEvent_mine1upgrade2 : IQuestEvent
{
    private List<object> args;
    const int UpgradeCount = 1;
    const int QuestNeedLvl = 1;

    private Dictionary<BaseBuilding.BuildingId, int> _buildingLevels = new Dictionary<BaseBuilding.BuildingId, int>()
    {
        { BaseBuilding.BuildingId.mine1, 0 },
        { BaseBuilding.BuildingId.mine2, 0 },
        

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

            foreach (BaseBuilding building in SystemVars.Instance.BuildingList)
            {
                if (_buildingLevels.ContainsKey(building.buildingId))
                {
                    _buildingLevels[building.buildingId] = building.BuildingLevel;
                }
            }
            buildingMenu.buildOpen = 1;
            buildingMenu.positionOpen = 13;
        }
        int count = 0;
        // mine1 at 0 and mine2 at 1 give a count of 1, which meets UpgradeCount of 1.
        foreach (var value in _buildingLevels.Values)
        {
            if (value >= QuestNeedLvl)
            {
                count++;
            }
        }
        // Uses the same localization key as QuestEvent_HousesUpgrade3, filled with this quest's
        // count and target.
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
    /// Ids other than the two keys are ignored, so the dictionary keeps exactly two entries.
    /// </summary>
    private void BuildLevelupEvent(BaseBuilding.BuildingId buildingId, int lvl)
    {
        if (_buildingLevels.ContainsKey(buildingId))
        {
            _buildingLevels[buildingId] = lvl;
        }
    }
}
