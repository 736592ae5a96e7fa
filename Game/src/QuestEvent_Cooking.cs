/*
 * Cooking quest that counts PurplePeek products from GameVars.ProductGetEvent toward a target of 3
 * and shows "current/target" as the event comment. Here _dialog is true while the intro dialog is
 * still pending. The first StartEvent call shows the dialog, clears the flag and subscribes the
 * handler. ArgsEvent and startArgsEvent keep the target, flag and count in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class QuestEvent_Cooking : IQuestEvent
{
    private List<System.Object> args;
    private int _curCount;
    private int _questProductCount = 3;
    private bool _dialog = true;

    public List<System.Object> ArgsEvent()
    {
        args = new List<System.Object>();
        args.Add(_questProductCount);
        args.Add(_dialog);
        args.Add(_curCount);
        return args;
    }

    public void startArgsEvent(List<System.Object> inputArgs, GameEvent eGameEvent)
    {
        _questProductCount = (int) inputArgs[0];
        _dialog = (bool) inputArgs[1];
        _curCount = (int) inputArgs[2];
        // A false flag means StartEvent already subscribed before the state was saved, so the
        // handler is reattached here.
        if (!_dialog)
            GameVars.Instance.ProductGetEvent += InstanceOnProductGetEvent;
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        // Resets the elapsed timeout on every call, while isTimeEvent is set true below.
        eGameEvent.timeoutDurationElapsed = 0.0f;
        if (_dialog)
        {
            DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Assistant,
                LocalizationVars.Instance.localizationStory.GetString("ids_tutorialcooking"), buttonWait: false));
            _dialog = false;
            GameVars.Instance.ProductGetEvent += InstanceOnProductGetEvent;
        }

        eGameEvent.isTimeEvent = true;
        eGameEvent.showInGUI = true;
        var curCount = _curCount.ToString();
        var maxCount = _questProductCount.ToString();
        // Example: 2 of 3 gives the comment "2/3".
        eGameEvent.comment = curCount + "/" + maxCount;
        // Completion detaches the handler, so the count stops changing afterwards.
        if (_curCount >= _questProductCount)
        {
            GameVars.Instance.ProductGetEvent -= InstanceOnProductGetEvent;
            return true;
        }

        return false;
    }

    public bool PostComplete()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Adds count exactly as given, so a negative count lowers _curCount.
    /// </summary>
    void InstanceOnProductGetEvent(object product, int count)
    {
        if (product is Products.ProductTypes)
        {
            var productType = (Products.ProductTypes) product;

            if (productType == Products.ProductTypes.PurplePeek)
                _curCount += count;
        }
    }
}
