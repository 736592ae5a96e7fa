/*
 * Completes once a sawmill1 or sawmill2 building reaches level 1. The first call subscribes to
 * GameVars.BuildLevelupEvent, seeds the tracked levels from SystemVars.Instance.BuildingList and
 * opens the building menu at tab 1, position 12. Every call counts the tracked buildings at or
 * above the needed level and writes that count into the event comment. Progress is not saved,
 * because seeding rebuilds it from the live buildings.
 */
using System.Collections.Generic;

using UnityEngine;

using BuildingId = BaseBuilding.BuildingId;

[Quest(QuestsId.Sawmill1Upgrade2)]
public partial class QuestEvent_Sawmill1upgrade2 : IQuestEvent
{
    /// <summary>
    /// The number of tracked buildings that must reach QuestNeedLvl.
    /// </summary>
    private const int UpgradeCount = 1;

    private const int QuestNeedLvl = 1;

    private List<object> args;

    //-------------------------------

    private bool _dialog = false;

    /// <summary>
    /// Keys are fixed here. The seeding loop and the handler update only these two ids and never
    /// add new ones.
    /// </summary>
    private Dictionary<BuildingId, int> _buildingLevels = new Dictionary<BuildingId, int>
                                               {
                                                   { BuildingId.sawmill1, 0 }, 
                                                   { BuildingId.sawmill2, 0 }
                                               };

    public List<object> ArgsEvent()
    {
        return null;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        if (!this._dialog)
        {
            this._dialog = true;
            GameVars.Instance.BuildLevelupEvent += this.BuildLevelupEvent;

            // If the list holds several buildings with the same id, the last one seen sets the
            // tracked level.
            foreach (BaseBuilding building in SystemVars.Instance.BuildingList)
            {
                if (this._buildingLevels.ContainsKey(building.buildingId))
                {
                    this._buildingLevels[building.buildingId] = building.BuildingLevel;
                }
            }

            buildingMenu.buildOpen = 1;
            buildingMenu.positionOpen = 12;
        }

        int countOfBuildingsLevelup = 0;

        // Example: sawmill1 at level 1 and sawmill2 at level 0 give a count of 1, which meets
        // UpgradeCount and completes.
        foreach (int level in this._buildingLevels.Values)
        {
            if (level >= QuestEvent_Sawmill1upgrade2.QuestNeedLvl)
            {
                countOfBuildingsLevelup++;
            }
        }

        eGameEvent.comment = string.Format(
                LocalizationVars.Instance.localizationStory.GetString("ids_upgrade3house2comment"),
                        countOfBuildingsLevelup,
                        QuestEvent_Sawmill1upgrade2.UpgradeCount);

        if (countOfBuildingsLevelup >= QuestEvent_Sawmill1upgrade2.UpgradeCount)
        {
            GameVars.Instance.BuildLevelupEvent -= this.BuildLevelupEvent;
            return true;
        }

        return false;
    }

    private void BuildLevelupEvent(BuildingId buildingId, int lvl)
    {
        // Level-ups of other building types are ignored.
        if (this._buildingLevels.ContainsKey(buildingId))
        {
            this._buildingLevels[buildingId] = lvl;
        }
    }
}
