/*
 * Guides the player to build one object: the first call points the arrow at event object 0 and
 * opens the building menu at tab 1, position 9. Later calls report completion once that object
 * compares equal to null, which Unity also reports for a destroyed object. No progress is saved:
 * ArgsEvent returns null and startArgsEvent ignores its input.
 */
using System.Collections.Generic;

using UnityEngine;

[Quest(QuestsId.BuildSawmill2)]
public class QeustEvent_BuildSawmill2 : IQuestEvent
{
    private List<object> args;

    //-------------------------------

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
        // The first call only sets up and returns false, so completion can be reported no earlier
        // than the second call.
        if (!this._dialog)
        {
            this._dialog = true;
            eGameEvent.arrowPointGameObject = new List<GameObject> { eGameEvent.objectsForEvent[0] };
            buildingMenu.buildOpen = 1;
            buildingMenu.positionOpen = 9;
        }
        else if (eGameEvent.objectsForEvent[0] == null)
        {
            return true;
        }

        return false;
    }

    public bool PostComplete()
    {
        return true;
    }
}
