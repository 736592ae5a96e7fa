/*
 * Waits for GameVars.Instance.PartyEvent to report Party3. The first StartEvent call subscribes a
 * handler that only sets a flag. A later StartEvent call that sees the flag unsubscribes, sets
 * Other.Intro and reports completion.
 */
using System.Collections.Generic;

public class QuestEvent_CircusShow : IQuestEvent
{
    private List<object> args;
    private bool _party;
    private bool _init;

    public List<object> ArgsEvent()
    {
        return null;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
    }


    public bool StartEvent(GameEvent eGameEvent)
    {
        if (!_init)
        {
            _init = true;
            GameVars.Instance.PartyEvent += HandleGameVarsInstancePartyEvent;
        }

        // The flag is set between polls by the handler, so completion shows on the next StartEvent
        // call after the event fires.
        if (_party)
        {
            GameVars.Instance.PartyEvent -= HandleGameVarsInstancePartyEvent;
            Other.Intro = true;
            return true;
        }
        return false;
    }

    private void HandleGameVarsInstancePartyEvent(Theatre.PartyType partyType)
    {
        if (partyType == Theatre.PartyType.Party3)
        {
            _party = true;
        }
    }
    
    public bool PostComplete()
    {
        throw new System.NotImplementedException();
    }
}
