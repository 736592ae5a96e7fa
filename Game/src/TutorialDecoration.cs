/*
 * Tutorial step that waits until the Design technology is learned. It then queues a decoration
 * dialog, presets the building menu and completes. PostComplete returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class TutorialDecoration : IQuestEvent {
    public List<Object> ArgsEvent() {
        return null;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent) {}

    public bool StartEvent(GameEvent eGameEvent) {
        // Set on every call, even while the step is still waiting for Design.
        DialogStructure.hideGUI = true;

        if (GameVars.Instance.technology.IsLearned(Technology.TechnologyType.Design)) {
            DialogStructure.AddDialog(new DialogStructure(true, DialogStructure.Characters.Assistant,
                LocalizationVars.Instance.localizationStory.GetString("ids_tutorialdecor"),
                buttonWait: false, onlyDesktop: true, openScreen: "screens/buildmenu"));
            // The building menu preset is written in the same call that queues the dialog.
            buildingMenu.buildOpen = 4;
            buildingMenu.positionOpen = 1;
            return true;
        }

        return false;
    }

    public bool PostComplete() {
        return true;
    }
}
