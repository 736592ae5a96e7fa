/*
 * Tutorial step that hides the dialog GUI, queues one assistant dialog that waits for a button and
 * completes on its first call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class TutorialGather : IQuestEvent {
    public List<Object> ArgsEvent() {
        return null;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent) {}

    public bool StartEvent(GameEvent eGameEvent) {
        DialogStructure.hideGUI = true;
        // Returns true right after queuing, so a second call would queue the dialog again.
        DialogStructure.AddDialog(new DialogStructure(true, DialogStructure.Characters.Assistant,
            LocalizationVars.Instance.localizationStory.GetString("ids_tutorialquest"), buttonWait: true, onlyDesktop: true,
            openScreen: "screens/arrow"));
        return true;
    }

    public bool PostComplete() {
        throw new NotImplementedException();
    }
}
