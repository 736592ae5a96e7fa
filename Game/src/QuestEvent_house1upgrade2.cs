/*
 * Completes once a house1 or house2 building reaches level 1. The first call enables
 * InGameGUI.activeObjects[1] and subscribes to GameVars.BuildLevelupEvent. It also seeds the
 * tracked levels from the current buildings, opens the building menu at tab 2, position 1, queues
 * the upgrade tutorial dialog and sets Finished.upgradetutorial. Later calls only count the
 * tracked buildings at or above the needed level. Nothing is saved, so a new instance repeats the
 * setup, including the dialog.
 */
using System.Collections.Generic;

using UnityEngine;

using BuildingId = BaseBuilding.BuildingId;

[Quest(QuestsId.House1Upgrade2)]
public partial class QuestEvent_House1upgrade2 : IQuestEvent
{
    private const int UpgradeCount = 1;

    private const int QuestNeedLvl = 1;

    private List<object> args;

    //-------------------------------

    private bool _dialog = false;

    /// <summary>
    /// Fixed keys: only these two building ids are tracked, and nothing adds more.
    /// </summary>
    private Dictionary<BuildingId, int> _buildingLevels = new Dictionary<BuildingId, int>
             {
                 { BuildingId.house1, 0 }, { BuildingId.house2, 0 }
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
            InGameGUI.activeObjects[1] = true;
            GameVars.Instance.BuildLevelupEvent += this.BuildLevelupEvent;

            // Seeding covers buildings that are already upgraded, so the quest can complete on
            // this same first call without any event. If an id appears more than once, the last
            // building listed wins.
            foreach (BaseBuilding building in SystemVars.Instance.BuildingList)
            {
                if (this._buildingLevels.ContainsKey(building.buildingId))
                {
                    this._buildingLevels[building.buildingId] = building.BuildingLevel;
                }
            }

            buildingMenu.buildOpen = 2;
            buildingMenu.positionOpen = 1;
            DialogStructure.AddDialog(
                    new DialogStructure(
                            true, 
                            DialogStructure.Characters.Assistant, 
                            LocalizationVars.Instance.localizationStory.GetString("ids_tutorialupgrade"), 
                            false, 
                            true, 
                            "screens/buildmenu"));
            Finished.upgradetutorial = true;
        }

        int countOfBuildingsLevelup = 0;

        // Example: house1 at level 0 and house2 at level 2 give a count of 1, which meets
        // UpgradeCount.
        foreach (int level in this._buildingLevels.Values)
        {
            if (level >= QuestEvent_House1upgrade2.QuestNeedLvl)
            {
                countOfBuildingsLevelup++;
            }
        }

        if (countOfBuildingsLevelup >= QuestEvent_House1upgrade2.UpgradeCount)
        {
            GameVars.Instance.BuildLevelupEvent -= this.BuildLevelupEvent;
            return true;
        }

        return false;
    }

    private void BuildLevelupEvent(BuildingId buildingId, int lvl)
    {
        // Unknown ids are ignored, so the dictionary never grows.
        if (this._buildingLevels.ContainsKey(buildingId))
        {
            this._buildingLevels[buildingId] = lvl;
        }
    }
}
