/*
 * Guides the player to build one object: the first call points the arrow at event object 0 and
 * opens the building menu at tab 1, position 5. Once that object compares equal to null, it queues
 * the shop tutorial dialog, grants the event's reward products and completes.
 */
using System.Collections.Generic;

using UnityEngine;

[Quest(QuestsId.buildSouvenirShop)]
public partial class QuestEvent_buildSouvenirShop : IQuestEvent
{
    private List<object> args;

    //-------------------------------

    private bool _dialog = false;
    public List<object> ArgsEvent()
    {
        return null;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        // Setup only. Completion is checked from the second call onward.
        if (!this._dialog)
        {
            this._dialog = true;
            eGameEvent.arrowPointGameObject = new List<GameObject> { eGameEvent.objectsForEvent[0] };
            buildingMenu.buildOpen = 1;
            buildingMenu.positionOpen = 5;
        }
        else if (eGameEvent.objectsForEvent[0] == null)
        {
            // The dialog and the reward are given once, on the same call that returns true.
            DialogStructure.AddDialog(
                new DialogStructure(
                        DialogStructure.Characters.Assistant,
                        LocalizationVars.Instance.localizationStory.GetString("ids_tutorialshop"),
                        false));

            GameVars.Instance.products.AddProduct(eGameEvent.rewardProducts);
            return true;
        }

        return false;
    }
}
