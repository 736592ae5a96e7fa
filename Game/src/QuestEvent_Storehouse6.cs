/*
 * Points the quest arrow at objectsForEvent[0] and sets buildingMenu to buildOpen 3 and
 * positionOpen 4 on the first StartEvent call. Later calls return true once that slot compares
 * equal to null.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestEvent_Storehouse6 : IQuestEvent
{
    private List<object> args;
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
            eGameEvent.arrowPointGameObject = new List<GameObject> { eGameEvent.objectsForEvent[0] };
            buildingMenu.buildOpen = 3;
            buildingMenu.positionOpen = 4;
        }
        else if (eGameEvent.objectsForEvent[0] == null)
        {
            // Only later calls reach this check, so the setup call returns false even if the slot
            // is already null.
            return true;
        }

        return false;
    }

    public bool PostComplete()
    {
        throw new System.NotImplementedException();
    }
}
