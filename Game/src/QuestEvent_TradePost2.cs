/*
 * Completes once the trade post is at level 1 or higher. The first StartEvent call subscribes to
 * BuildLevelupEvent, reads the current level from SystemVars.Instance.BuildingList and sets the
 * buildingMenu fields. The handler then tracks level changes. The level goes out through ArgsEvent
 * and is restored by startArgsEvent as one boxed int.
 */
using System.Collections.Generic;

public class QuestEvent_TradePost2 : IQuestEvent
{
    private List<object> args;
    const int QuestNeedLvl = 1;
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

    public bool  StartEvent(GameEvent eGameEvent)
    {
        if (!_dialog)
        {
            _dialog = true;

            GameVars.Instance.BuildLevelupEvent += BuildLevelupEvent;

            // If no trade post is listed, the restored value is kept; if several match, the last
            // one wins.
            foreach (BaseBuilding sysBuild in SystemVars.Instance.BuildingList)
            {
                if (sysBuild.buildingId == BaseBuilding.BuildingId.tradepost)
                {
                    _buildingLvl = sysBuild.BuildingLevel;
                }                
            }
            buildingMenu.buildOpen = 1;
            buildingMenu.positionOpen = 2;
        }

        // The threshold is 1, so a trade post that is already at level 1 completes the quest on
        // the first call.
        if (_buildingLvl >= QuestNeedLvl)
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

    private void BuildLevelupEvent(BaseBuilding.BuildingId buildingId, int lvl)
    {
        if (buildingId == BaseBuilding.BuildingId.tradepost)
        {
            _buildingLvl = lvl;
        }
    }
}
