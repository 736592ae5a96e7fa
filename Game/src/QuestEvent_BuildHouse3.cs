/*
 * Guides the player to build one object: the first call points the arrow at event object 0 and
 * opens the building menu at tab 2, position 2. Later calls return true once that object compares
 * equal to null. Neither setup nor progress is saved.
 */
using System.Collections.Generic;

using UnityEngine;

[Quest(QuestsId.BuildHouse3)]
public partial class QuestEvent_BuildHouse3 : IQuestEvent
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
        // _dialog is not part of ArgsEvent, so a new instance runs this setup again on its first
        // call.
        if (!this._dialog)
        {
            this._dialog = true;
            eGameEvent.arrowPointGameObject = new List<GameObject> { eGameEvent.objectsForEvent[0] };
            buildingMenu.buildOpen = 2;
            buildingMenu.positionOpen = 2;
        }
        else if (eGameEvent.objectsForEvent[0] == null)
        {
            return true;
        }

        return false;
    }
}
