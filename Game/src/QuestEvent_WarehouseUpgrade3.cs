/*
 * Completes once the warehouse is at level 2 or higher. It polls instead of subscribing: every
 * StartEvent call rescans SystemVars.Instance.BuildingList and copies the level of any building
 * whose id is warehouse and whose type is Warehouse. The level round-trips through ArgsEvent and
 * startArgsEvent as one boxed int.
 */
using System.Collections.Generic;

public class QuestEvent_WarehouseUpgrade3 : IQuestEvent
{
    private List<object> args;
    const int QuestNeedLvl = 2;
    private int _buildingLvl;
    private bool _dialog;
    
    public List<object> ArgsEvent()
    {
        args = new List<object>();
        args.Add(_buildingLvl);
        return args;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
        _buildingLvl = (int)inputArgs[0];
    }


    public bool StartEvent(GameEvent eGameEvent)
    {
        if (!_dialog)
        {
            _dialog = true;
            buildingMenu.buildOpen = 1;
            buildingMenu.positionOpen = 7;
        }

        // If no building passes both checks, the value from startArgsEvent or from the previous
        // call is kept.
        foreach (BaseBuilding sysBuild in SystemVars.Instance.BuildingList)
        {
                if ((sysBuild.buildingId == BaseBuilding.BuildingId.warehouse)
                    && (sysBuild.Type == BaseBuilding.BuildingType.Warehouse))
                    {
                    _buildingLvl = sysBuild.BuildingLevel;
                }
        }

        if (_buildingLvl >= QuestNeedLvl)
        {
            return true;
        }

        return false;
    }

    public bool PostComplete()
    {
        throw new System.NotImplementedException();
    }
}
