/*
 * Quest that finishes once the kitchen reaches QuestNeedLvl. The first StartEvent call subscribes
 * to level-up events, reads the current kitchen level from the building list and sets the building
 * menu's buildOpen and positionOpen fields; every call then compares the stored level with the
 * target.
 */
using System.Collections.Generic;

using UnityEngine;

using BuildingId = BaseBuilding.BuildingId;

[Quest(QuestsId.KitchenUpgrade2)]
public partial class QuestEvent_KitchenUpgrade2 : IQuestEvent
{
    private const int QuestNeedLvl = 1;

    private List<object> args;

    //-------------------------------

    private int _buildingLvl = 0;

    private bool _dialog = false;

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

            foreach (BaseBuilding building in SystemVars.Instance.BuildingList)
            {
                if (building.buildingId == BuildingId.kitchen)
                {
                    // If several kitchens are listed, the last one's level is kept.
                    this._buildingLvl = building.BuildingLevel;
                }
            }

            buildingMenu.buildOpen = 1;
            buildingMenu.positionOpen = 11;
        }

        // The handler is removed only here, so it stays subscribed until the target is met; a
        // level already reached returns true on the first call.
        if (this._buildingLvl >= QuestNeedLvl)
        {
            GameVars.Instance.BuildLevelupEvent -= this.BuildLevelupEvent;
            return true;
        }

        return false;
    }

    private void BuildLevelupEvent(BuildingId buildingId, int lvl)
    {
        if (buildingId == BuildingId.kitchen)
        {
            this._buildingLvl = lvl;
        }
    }
}
