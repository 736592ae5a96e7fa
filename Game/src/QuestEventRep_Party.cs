/*
 * Implements a repeatable quest that completes once a party of the requested Theatre.PartyType
 * takes place. On its first call StartEvent sets the quest up and subscribes to
 * GameVars.Instance.PartyEvent; a later call reports completion once the handler has seen a
 * matching party. PostComplete then picks a different party type for the next round. ArgsEvent and
 * startArgsEvent export and restore the five state values in a fixed order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestEventRep_Party : IQuestEvent
{
    private List<object> args;
    private bool _party;
    private bool _init;
    private Theatre.PartyType _type;
    private Theatre.PartyType _lastType;
    private string _str;
    private GameEvent _eGameEvent;
    /// <summary>
    /// This order is the index order startArgsEvent reads back; changing one requires changing the
    /// other.
    /// </summary>
    public List<object> ArgsEvent()
    {
        args = new List<object>();
        args.Add(_party);
        args.Add(_init);
        args.Add(_type);
        args.Add(_lastType);
        args.Add(_str);
        return args;
    }
    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
        this._party = (bool)inputArgs[0];
        this._init = (bool)inputArgs[1];
        // Enum values are unboxed through Int32, so a stored value of another numeric type makes
        // the cast throw.
        this._type = (Theatre.PartyType)(Int32)inputArgs[2];
        this._lastType = (Theatre.PartyType)(Int32)inputArgs[3];
        this._str = (String)inputArgs[4];
        // A restored quest that was already started subscribes again; one neither started nor
        // partied drops the handler.
        if (_init)
            GameVars.Instance.PartyEvent += HandleGameVarsInstancePartyEvent;
        else if (!_party)
            GameVars.Instance.PartyEvent -= HandleGameVarsInstancePartyEvent;
        _eGameEvent = eGameEvent;
        _eGameEvent.commentIds._typeParty = _type;
    }
    public bool StartEvent(GameEvent eGameEvent)
    {
        if (!_init)
        {
            // Makes the three party types available without adding duplicates.
            if (!Finished.PartyAvailable.Contains(Theatre.PartyType.Party1))
                Finished.PartyAvailable.Add(Theatre.PartyType.Party1);
            if (!Finished.PartyAvailable.Contains(Theatre.PartyType.Party2))
                Finished.PartyAvailable.Add(Theatre.PartyType.Party2);
            if (!Finished.PartyAvailable.Contains(Theatre.PartyType.Party3))
                Finished.PartyAvailable.Add(Theatre.PartyType.Party3);
            _eGameEvent = eGameEvent;
            _type = eGameEvent.commentIds._typeParty;
            _init = true;
            GameVars.Instance.PartyEvent += HandleGameVarsInstancePartyEvent;
            HotelRepeat.isQuestOn = true;

            // Reward by type: Party1 gives 10, Party2 gives 20, any other type 30; the first
            // reward product must already exist.
            if (_type == Theatre.PartyType.Party1)
                eGameEvent.rewardProducts[0].Amount = 10;
            else if (_type == Theatre.PartyType.Party2)
                eGameEvent.rewardProducts[0].Amount = 20;
            else
                eGameEvent.rewardProducts[0].Amount = 30;
        }
        else
        {
            // Completion is reported only after the handler has seen a matching party; the quest
            // then unsubscribes and resets, so the next StartEvent sets it up again.
            if (_party)
            {
                GameVars.Instance.PartyEvent -= HandleGameVarsInstancePartyEvent;
                HotelRepeat.isQuestOn = false;
                _party = false;
                _lastType = _type;
                eGameEvent.activeHotelQuest = false;
                _init = false;
                return true;
            }
        }
        return false;
    }
    public bool PostComplete()
    {
        // With one or no available types, the type stays unchanged; otherwise it is redrawn until
        // it differs from the last one. For example, with Party1 and Party2 available and Party1
        // last, the loop ends on the first draw of Party2.
        if (Finished.PartyAvailable.Count > 1)
        {
            _type = Finished.PartyAvailable[UnityEngine.Random.Range(0, Finished.PartyAvailable.Count)];
            while (_type == _lastType)
                _type = Finished.PartyAvailable[UnityEngine.Random.Range(0, Finished.PartyAvailable.Count)];
            _eGameEvent.commentIds._typeParty = _type;
        }
        return false;
    }
    void HandleGameVarsInstancePartyEvent(Theatre.PartyType partyType)
    {
        // Parties of any other type are ignored.
        if (partyType == _type)
            _party = true;
    }
}
