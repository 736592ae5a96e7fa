/*
 * Tutorial step that waits until the stock holds any Food or Gold. It then enables the first
 * in-game GUI object, hides the dialog GUI, queues a warehouse dialog that waits for a button and
 * completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class QuestEvent_ResTutorial : IQuestEvent {
    public List<Object> ArgsEvent() {
        return null;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent) {}

    public bool StartEvent(GameEvent eGameEvent) {
        // Either resource is enough; the check reads the product store directly on each call.
        if (GameVars.Instance.products.GetProductCount(Products.ProductTypes.Food) > 0 || GameVars.Instance.products.GetProductCount(Products.ProductTypes.Gold) > 0) {
            // Element 0 of InGameGUI.activeObjects is switched on before the dialog is queued.
            InGameGUI.activeObjects [0] = true;
            DialogStructure.hideGUI = true;
            DialogStructure.AddDialog(new DialogStructure(true, DialogStructure.Characters.Assistant,
                LocalizationVars.Instance.localizationStory.GetString("ids_resoursetutorial"), buttonWait: true, onlyDesktop: true, openScreen: "screens/warehouse"));
            return true;
        }
        return false;
    }

    public bool PostComplete() {
        throw new NotImplementedException();
    }
}
