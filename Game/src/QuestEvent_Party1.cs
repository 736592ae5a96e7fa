/*
 * Waits for the player to hold a Party1 party. The first call subscribes to GameVars.PartyEvent
 * and queues an assistant dialog tied to the circus menu screen. Once the handler sees a Party1
 * event, a later call unsubscribes, queues two follow-up dialogs and returns true. Nothing is
 * saved, so a new instance starts again from the intro.
 */
using System.Collections.Generic;

using UnityEngine;

[Quest(QuestsId.Party1)]
public partial class QuestEvent_Party1 : IQuestEvent
{
    private List<object> args;

    //-------------------------------

    private bool _party = false;

    /// <summary>
    /// Separates the setup call from the polling calls.
    /// </summary>
    private bool _init = false;

    public List<object> ArgsEvent()
    {
        return null;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        // The first call always returns false, even if a party already happened, because _party is
        // checked only on later calls.
        if (!this._init)
        {
            this._init = true;
            GameVars.Instance.PartyEvent += this.HandleGameVarsInstancePartyEvent;
            DialogStructure.AddDialog(
                    new DialogStructure(
                            true, DialogStructure.Characters.Assistant, LocalizationVars.Instance.localizationStory.GetString("ids_tutorialparty"), false, true, "screens/circusmenu"));

        }
        else
        {
            // _party is set asynchronously by the handler, so completion happens on the first call
            // after the Party1 event.
            if (this._party)
            {
                GameVars.Instance.PartyEvent -= this.HandleGameVarsInstancePartyEvent;
                // The two dialogs are queued in order and appear after the handler has been
                // removed.
                DialogStructure.AddDialog(
                    new DialogStructure(
                            true,
                            DialogStructure.Characters.Assistant,
                            LocalizationVars.Instance.localizationStory.GetString(
                                    "ids_party1tutorial"),
                            false,
                            true));

                DialogStructure.AddDialog(
                    new DialogStructure(
                            true,
                            DialogStructure.Characters.Assistant,
                            LocalizationVars.Instance.localizationStory.GetString(
                                    "ids_party1tutorial2"),
                            false,
                            true));

                return true;
            }
        }

        return false;
    }

    private void HandleGameVarsInstancePartyEvent(Theatre.PartyType partyType)
    {
        // Other party types leave the quest waiting.
        if (partyType == Theatre.PartyType.Party1)
        {
            this._party = true;
        }
    }
}
