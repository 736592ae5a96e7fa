/*
 * Tutorial step that shows two hunger news dialogs once and completes on every call. _dialog
 * passes through ArgsEvent and startArgsEvent, so a restored step with the flag false skips the
 * dialogs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class TutorialHunger : IQuestEvent {
    private List<Object> args;
    /// <summary>
    /// Starts true, meaning the dialogs are still due; StartEvent sets it false after queuing them.
    /// </summary>
    public bool _dialog = true;

    public List<Object> ArgsEvent() {
        args = new List<Object>();
        args.Add(_dialog);
        return args;
    }

    public void startArgsEvent(List<Object> inputArgs, GameEvent eGameEvent) {
        // Expects a single boolean at index 0, matching ArgsEvent.
        _dialog = (bool) inputArgs[0];
    }

    public bool StartEvent(GameEvent eGameEvent) {
        if (_dialog) {
            DialogStructure.hideGUI = true;
            DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Tony,
                LocalizationVars.Instance.localizationStory.GetString("ids_hungerTonyNews"),
                buttonWait: false));
            DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Tony,
                LocalizationVars.Instance.localizationStory.GetString("ids_hungerTonyNews2"), buttonWait: false));
            _dialog = false;
        }
        // Returns true whether or not the dialogs ran on this call.
        return true;
    }

    public bool PostComplete() {
        throw new System.NotImplementedException();
    }
}
