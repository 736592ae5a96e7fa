/*
 * Tutorial step that hides the dialog GUI, draws the Golem character, queues one Golem dialog and
 * completes on its first call. PostComplete returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class TutorialWork : IQuestEvent {
    public List<Object> ArgsEvent() {
        return null;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent) {}

    public bool StartEvent(GameEvent eGameEvent) {
        DialogStructure.hideGUI = true;
        CharacterGui.Draw(Characters.Golem);
        DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Golem,
            LocalizationVars.Instance.localizationStory.GetString("ids_golemmaycry"), buttonWait: false));

        return true;
    }

    public bool PostComplete() {
        return true;
    }
}
