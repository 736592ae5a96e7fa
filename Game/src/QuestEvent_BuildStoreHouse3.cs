/*
 * Tutorial step that points the arrow at a target object, presets the building menu and completes
 * once that object is destroyed. No dialog or reward is attached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class QuestEvent_BuildStoreHouse3 : IQuestEvent {
    private List<Object> args;
    private bool _dialog;
    private bool _started;

    public List<Object> ArgsEvent() {
        return null;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent) {}
    
    /// <summary>
    /// The first call only sets up and returns false, so completion is seen at the earliest on the
    /// second call.
    /// </summary>
    public bool StartEvent(GameEvent eGameEvent) {
        if (!_dialog) {
            _dialog = true;
            eGameEvent.arrowPointGameObject = new List<GameObject> {eGameEvent.objectsForEvent[0]};
            buildingMenu.buildOpen = 3;
            buildingMenu.positionOpen= 1;
        } else {
            // True for a destroyed GameObject through Unity's overloaded equality, not only for a
            // real null reference.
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
