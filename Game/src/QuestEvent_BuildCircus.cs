/*
 * Tutorial step for building a circus. The first StartEvent call points the arrow at the target
 * object and presets the building menu. Later calls finish once that object is gone, queueing a
 * dialog and unlocking a party type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class QuestEvent_BuildCircus : IQuestEvent {
    private List<Object> args;
    private bool _dialog;

    public List<Object> ArgsEvent() {
        return null;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent) {}

    public bool StartEvent(GameEvent eGameEvent) {
        if (!_dialog) {
            _dialog = true;
            eGameEvent.arrowPointGameObject = new List<GameObject> {eGameEvent.objectsForEvent[0]};
            buildingMenu.buildOpen = 1;
            buildingMenu.positionOpen = 6;
        } else {
            // Unity's overloaded equality makes a destroyed GameObject compare equal to null, so
            // this turns true once the target is destroyed. It is only checked from the second
            // call on.
            if (eGameEvent.objectsForEvent[0] == null) {
                DialogStructure.AddDialog(new DialogStructure(true, DialogStructure.Characters.Assistant,
                    LocalizationVars.Instance.localizationStory.GetString("ids_tutorialcircus"),
                    buttonWait: false, onlyDesktop: true, openScreen: "screens/circusmenu"));
                // Unlocks Party1 in Finished.PartyAvailable on the same call that completes the
                // step.
                Finished.PartyAvailable.Add(Theatre.PartyType.Party1);
                return true;
            }
        }

        return false;
    }

    public bool PostComplete() {
        throw new System.NotImplementedException();
    }
}
