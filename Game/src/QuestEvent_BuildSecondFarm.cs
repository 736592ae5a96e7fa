/*
 * Tutorial step for building a second farm. The first call sets the arrow and menu preset. A later
 * call that finds the target object destroyed grants the event's reward products and completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class QuestEvent_BuildSecondFarm : IQuestEvent {
    private List<Object> args;
    private bool _dialog;

    public List<Object> ArgsEvent() {
        return null;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent) {}

    public bool StartEvent(GameEvent eGameEvent) {
        if (!_dialog) {
            _dialog = true;
            // Element 0 must exist; it is read here and again on every later call.
            eGameEvent.arrowPointGameObject = new List<GameObject> {eGameEvent.objectsForEvent[0]};
            buildingMenu.buildOpen = 1;
            buildingMenu.positionOpen = 8;
        } else {
            if (eGameEvent.objectsForEvent[0] == null) {
                // Hands eGameEvent.rewardProducts to the product store, only on the call that
                // returns true.
                GameVars.Instance.products.AddProduct(eGameEvent.rewardProducts);
                return true;
            }
        }

        return false;
    }

    public bool PostComplete() {
        throw new System.NotImplementedException();
    }
}
