/*
 * Plays comic 1 on the first call, moves event object 0 to the Dialog layer, registers it with
 * Other.AddDestroy and destroys it. It reports completion right away. Any later call on the same
 * instance returns false.
 */
using System.Collections.Generic;

using UnityEngine;

[Quest(QuestsId.Xplode)]
public partial class QuestEvent_Xplode : IQuestEvent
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
        List<GameObject> eventObjects = eGameEvent.objectsForEvent;
        // The whole effect runs within this single call, which also returns true.
        if (!this._dialog)
        {
            this._dialog = true;

            Comics.Play(1);

            //Трапеция взрывается
            ChangeLayerRecursive.ChangeLayer(eventObjects[0], ChangeLayerRecursive.Layers.Dialog);
            Other.AddDestroy(eventObjects[0].transform);
            Object.Destroy(eventObjects[0]);

            return true;
        }

        return false;
    }
}
