/*
 * Gathering quest that counts Wood received through GameVars.ProductGetEvent and completes at
 * fifteen. Each StartEvent call writes the progress as "count/15". The handler is subscribed on
 * the first call of an instance. Only the count passes through ArgsEvent and startArgsEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class QuestEvent_GatherWood2 : IQuestEvent
{
    private const int QuestProductCount = 15;
    private List<Object> args;
    private int _questProductAvailable;
    private bool _dialog;

    public List<Object> ArgsEvent()
    {
        args = new List<Object>();
        args.Add(_questProductAvailable);
        return args;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent)
    {
        _questProductAvailable = (int) inputArgs[0];
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        if (!_dialog)
        {
            _dialog = true;
            GameVars.Instance.ProductGetEvent += OnProductGetEvent;
        }

        // Example: after 7 wood the comment reads "7/15".
        eGameEvent.comment = string.Format("{0}/{1}", _questProductAvailable, QuestProductCount);
        // Returns true without touching the Wood in stock.
        if (_questProductAvailable >= QuestProductCount)
            return true;

        return false;
    }

    public bool PostComplete()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Negative counts add 0, and the total is not capped at fifteen.
    /// </summary>
    void OnProductGetEvent(object product, int count)
    {
        if (product is Products.ProductTypes)
        {
            var productType = (Products.ProductTypes) product;

            if (productType == Products.ProductTypes.Wood)
            {
                _questProductAvailable += Mathf.Max(0, count);
                _questProductAvailable = Mathf.Max(0, _questProductAvailable);
            }
        }
    }
}
