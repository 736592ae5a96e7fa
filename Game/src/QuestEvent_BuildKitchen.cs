/*
 * Tutorial step for building a kitchen. The first StartEvent call moves the target object onto the
 * PopupCutscene layer and points the arrow at it. A later call that finds the object gone queues
 * two kitchen dialogs and unlocks the PurplePeek recipe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class QuestEvent_BuildKitchen : IQuestEvent {
    private List<Object> args;
    private bool _dialog;

    public List<Object> ArgsEvent() {
        return null;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent) {}

    public bool StartEvent(GameEvent eGameEvent) {
        var objectsForEvent = eGameEvent.objectsForEvent;

        if (!_dialog) {
            _dialog = true;
            // Both this line and the next use element 0, so objectsForEvent must hold at least one
            // entry.
            eGameEvent.arrowPointGameObject = new List<GameObject> {eGameEvent.objectsForEvent[0]};
            ChangeLayerRecursive.ChangeLayer(objectsForEvent[0], ChangeLayerRecursive.Layers.PopupCutscene, false);
        } else {
            // Unity compares a destroyed GameObject equal to null, so this fires once the
            // highlighted object has been removed.
            if (eGameEvent.objectsForEvent[0] == null) {
                DialogStructure.AddDialog(new DialogStructure(true, DialogStructure.Characters.Assistant,
                    LocalizationVars.Instance.localizationStory.GetString("ids_tutorialkitchen1"),
                    buttonWait: false, onlyDesktop: true, openScreen: "screens/kitchenmenu"));
                DialogStructure.AddDialog(new DialogStructure(true, DialogStructure.Characters.Assistant,
                    LocalizationVars.Instance.localizationStory.GetString("ids_tutorialkitchen2"), buttonWait: false,
                    onlyDesktop: true, openScreen: "screens/kitchenmenu"));
                // Unlocks the PurplePeek recipe here, on the completing call.
                Finished.RecipesAvailable.Add(Products.ProductTypes.PurplePeek);

                return true;
            }
        }

        return false;
    }

    public bool PostComplete() {
        throw new System.NotImplementedException();
    }
}
