/*
 * Cooking quest that counts PurplePeek products reported through GameVars.ProductGetEvent until
 * three have been received. The first StartEvent call queues two tutorial dialogs, moves the
 * target to the PopupCutscene layer and subscribes the handler. Every call refreshes the progress
 * text and checks the goal. ArgsEvent and startArgsEvent carry the count and the dialog flag, so a
 * restored step resumes without replaying the dialogs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class QuestEvent_CookPurplePeek : IQuestEvent
{
    private const int QuestProductCount = 3;
    private List<Object> args;
    private int _questProductAvailable;
    private bool _dialog;

    /// <summary>
    /// Order matters: index 0 is the count and index 1 is the dialog flag, which is how
    /// startArgsEvent reads them back.
    /// </summary>
    public List<Object> ArgsEvent()
    {
        args = new List<Object>();
        args.Add(_questProductAvailable);
        args.Add(_dialog);
        return args;
    }

    /// <summary>
    /// Expects a list shaped like ArgsEvent's output; a missing entry or a wrong type throws on the
    /// casts.
    /// </summary>
    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent)
    {
        _questProductAvailable = (int) inputArgs[0];
        _dialog = (bool) inputArgs[1];
        // When the dialogs have already run, StartEvent will skip its setup branch, so the layer
        // change and handler subscription are redone here instead.
        if (_dialog)
        {
            var objectsForEvent = eGameEvent.objectsForEvent;
            ChangeLayerRecursive.ChangeLayer(objectsForEvent[0], ChangeLayerRecursive.Layers.PopupCutscene, false);
            GameVars.Instance.ProductGetEvent += OnProductGetEvent;
        }
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        var objectsForEvent = eGameEvent.objectsForEvent;
        if (!_dialog)
        {
            DialogStructure.AddDialog(new DialogStructure(true, DialogStructure.Characters.Assistant,
                LocalizationVars.Instance.localizationStory.GetString("ids_tutorialcooking"),
                buttonWait: false, onlyDesktop: true, openScreen: "screens/kitchenmenu"));
            DialogStructure.AddDialog(new DialogStructure(true, DialogStructure.Characters.Assistant,
                LocalizationVars.Instance.localizationStory.GetString("ids_tutorialcooking2"), buttonWait: false,
                onlyDesktop: true, openScreen: "screens/kitchenmenu"));
            ChangeLayerRecursive.ChangeLayer(objectsForEvent[0], ChangeLayerRecursive.Layers.PopupCutscene, false);
            _dialog = true;
            GameVars.Instance.ProductGetEvent += OnProductGetEvent;
        }

        // Example: with two collected this reads the localized text filled with 2 and 3.
        eGameEvent.comment = string.Format(LocalizationVars.Instance.localizationStory.GetString("ids_cookpurplepeekscomment"), _questProductAvailable, QuestProductCount);
        // At 3 or more, the recipe is unlocked and the handler detached, so later products no
        // longer change the count.
        if (_questProductAvailable >= QuestProductCount)
        {
            Finished.RecipesAvailable.Add(Products.ProductTypes.PurplePeek);
            GameVars.Instance.ProductGetEvent -= OnProductGetEvent;
            return true;
        }

        return false;
    }

    public bool PostComplete()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Counts PurplePeek only. A negative count adds 0, so the total never drops; for example 1
    /// then 2 gives 3 and completes.
    /// </summary>
    void OnProductGetEvent(object product, int count)
    {
        if (product is Products.ProductTypes)
        {
            var productType = (Products.ProductTypes) product;

            if (productType == Products.ProductTypes.PurplePeek)
            {
                _questProductAvailable += Mathf.Max(0, count);
                _questProductAvailable = Mathf.Max(0, _questProductAvailable);
            }
        }
    }
}
