/*
 * Quest event that takes no arguments; starting it hides the dialog GUI and marks in-game GUI slot
 * 7 active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class TutorialCast : IQuestEvent {
    public List<Object> ArgsEvent() {
        return null;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent) {}

    /// <summary>
    /// Always reports success, whatever event is passed in.
    /// </summary>
    public bool StartEvent(GameEvent eGameEvent) {
        DialogStructure.hideGUI = true;
        InGameGUI.activeObjects[7] = true;
        return true;
    }

    public bool PostComplete() {
        throw new System.NotImplementedException();
    }
}
