/*
 * Preparation quest with two conditions: at least one MagicMagnet workshop item, and the Sorcery
 * technology learned. The Sorcery condition is recorded as _questProduct2Available being 1. The
 * first call queues two assistant dialogs that wait for a button. The flag and dialog state pass
 * through ArgsEvent and startArgsEvent, so a restored step skips the dialogs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class QuestEvent_GeneratorPreps : IQuestEvent
{
    private List<Object> args;
    private int _questProduct2Available;
    private bool _dialog;
    private Technology.TechnologyType needTechType = Technology.TechnologyType.Sorcery;

    /// <summary>
    /// Index 0 is the Sorcery flag and index 1 is the dialog flag, matching the casts in
    /// startArgsEvent.
    /// </summary>
    public List<Object> ArgsEvent()
    {
        args = new List<Object>();
        args.Add(_questProduct2Available);
        args.Add(_dialog);
        return args;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent)
    {
        _questProduct2Available = (int) inputArgs[0];
        _dialog = (bool) inputArgs[1];
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        if (!_dialog)
        {
            _dialog = true;
            DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Assistant,
                LocalizationVars.Instance.localizationStory.GetString("ids_prepsetutorial"), buttonWait: true));
            DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Assistant,
                LocalizationVars.Instance.localizationStory.GetString("ids_prepsetutorial2"), buttonWait: true));
        }

        // Fills the localized comment with the current magnet count, a fixed 1 and the Sorcery
        // flag.
        eGameEvent.comment = string.Format(LocalizationVars.Instance.localizationStory.GetString("ids_generatorprepsComment"), GameVars.Instance.workshopProducts.GetItemCount(WorkshopProducts.WorkshopProductItem.MagicMagnet),
            1, _questProduct2Available);
        // The flag only moves from 0 to 1; nothing here sets it back.
        if (GameVars.Instance.technology.IsLearned(Technology.TechnologyType.Sorcery))
            _questProduct2Available = 1;
        // Example: Sorcery learned and one magnet crafted gives 1 > 0 and flag 1, so the step
        // completes.
        if (GameVars.Instance.workshopProducts.GetItemCount(WorkshopProducts.WorkshopProductItem.MagicMagnet) > 0 && _questProduct2Available == 1)
            return true;

        return false;
    }

    public bool PostComplete()
    {
        throw new NotImplementedException();
    }
}
