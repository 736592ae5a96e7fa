/*
 * Quest step that moves a target object to the PopupCutscene layer and points the arrow at it on
 * the first call. It completes on a later call once that object has been destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class QuestEvent_blokage1 : IQuestEvent {
    private List<Object> args;
    private bool _dialog;
    private bool _started;

    public List<Object> ArgsEvent() {
        return null;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent) {}

    public bool StartEvent(GameEvent eGameEvent) {
        var objectsForEvent = eGameEvent.objectsForEvent;

        // _started and _dialog both flip on the first call, so the layer change and the arrow
        // setup each run once.
        if (!_started) {
            ChangeLayerRecursive.ChangeLayer(objectsForEvent[0], ChangeLayerRecursive.Layers.PopupCutscene, false);
            _started = true;
        } 

        if (!_dialog) {
            _dialog = true;
            eGameEvent.arrowPointGameObject = new List<GameObject> {eGameEvent.objectsForEvent[0]};
        } else {
            // Reached from the second call on, and true once Unity has destroyed the target
            // object.
            if (eGameEvent.objectsForEvent[0] == null) {
                return true;
            }
        }
        return false;
    }

    public bool PostComplete() {
        throw new System.NotImplementedException();
    }
}
