/*
 * Gathering quest that counts Eyeberries received through GameVars.ProductGetEvent up to five. On
 * completion it removes five Eyeberries from the stock. The first call draws the Witch character
 * and moves two target objects to the PopupCutscene layer. Only the count goes through ArgsEvent,
 * so after a restore StartEvent subscribes the handler again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class QuestEvent_FarmEyeberries : IQuestEvent
{
    private const int QuestProductCount = 5;
    private List<Object> args;
    private int _questProductAvailable;
    private bool _dialog;
    private bool _started;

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
        var objectsForEvent = eGameEvent.objectsForEvent;

        if (!_started)
        {
            // The _started guard means the character draw and both layer changes happen once per
            // instance; objectsForEvent needs at least two entries.
            CharacterGui.Draw(Characters.Witch);
            ChangeLayerRecursive.ChangeLayer(objectsForEvent[0], ChangeLayerRecursive.Layers.PopupCutscene, false);
            ChangeLayerRecursive.ChangeLayer(objectsForEvent[1], ChangeLayerRecursive.Layers.PopupCutscene, false);
            _started = true;
        }

        // _dialog is not saved by ArgsEvent, so a restored instance starts with it false and
        // reaches this subscription again.
        if (!_dialog)
        {
            _dialog = true;
            GameVars.Instance.ProductGetEvent += OnProductGetEvent;
        }

        eGameEvent.comment = string.Format(LocalizationVars.Instance.localizationStory.GetString("ids_gathereyeberriesComment"), _questProductAvailable, QuestProductCount);

        // Once five are counted, the handler is detached and exactly five Eyeberries are taken
        // from the product store.
        if (_questProductAvailable >= QuestProductCount)
        {
            GameVars.Instance.ProductGetEvent -= OnProductGetEvent;
            GameVars.Instance.products.RemoveProduct(new Products.ProductItem(Products.ProductTypes.Eyeberries, QuestProductCount));
            return true;
        }
        return false;
    }

    public bool PostComplete()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Ignores negative counts and clamps the total to five; for example 4 plus 3 gives 5, not 7.
    /// </summary>
    void OnProductGetEvent(object product, int count)
    {
        if (product is Products.ProductTypes)
        {
            var productType = (Products.ProductTypes) product;

            if (productType == Products.ProductTypes.Eyeberries)
            {
                _questProductAvailable += Mathf.Max(0, count);
                _questProductAvailable = Mathf.Min(Mathf.Max(0, _questProductAvailable), QuestProductCount);
            }
        }
    }
}
