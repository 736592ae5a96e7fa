/*
 * Highlights event object 0 by moving it to the PopupCutscene layer and pointing the arrow at it.
 * The quest completes once that object compares equal to null. Nothing is saved.
 */
using System.Collections.Generic;

using UnityEngine;

[Quest(QuestsId.BuildMine1)]
public partial class QuestEvent_BuildMine1 : IQuestEvent
{
    private List<object> args;

    //-------------------------------

    private bool _dialog = true;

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
        // The flag starts true and is cleared after the first pass, so the highlight happens once.
        if (this._dialog)
        {
            ChangeLayerRecursive.ChangeLayer(eventObjects[0], ChangeLayerRecursive.Layers.PopupCutscene);
            eGameEvent.arrowPointGameObject = new List<GameObject> { eventObjects[0] };
            this._dialog = false;
        }

        // Unlike similar quests, this check also runs on the first call, right after setup.
        if (eventObjects[0] == null)
        {
            return true;
        }

        return false;
    }
}
