/*
 * Begins the doll quest by drawing the Shaman, queueing a Mummy dialog and moving
 * objectsForEvent[0] to the Char layer. It completes once the WoodooDoll artifact is learned. The
 * _started flag goes out through ArgsEvent and comes back through startArgsEvent, so a restored,
 * already started quest moves the object to the Char layer again without repeating the dialog.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestEvent_FindDoll : IQuestEvent
{
    private List<object> args;
    private bool _started;

    public List<object> ArgsEvent()
    {
        args = new List<object>();
        args.Add(_started);
        return args;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
        // inputArgs[0] must be a boxed bool, or the unboxing cast throws.
        _started = (bool)inputArgs[0];

        if (_started)
        {
            List<GameObject> objects = eGameEvent.objectsForEvent;
            objects[0].ChangeLayer(Layer.Char);
            _started = true;        
        }
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        List<GameObject> objects = eGameEvent.objectsForEvent;
        if (!_started)
        {
            CharacterGui.Draw(Characters.Shaman);
            DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Mummy, LocalizationVars.Instance.localizationStory.GetString("ids_shamandollmummy"), false));
            
            objects[0].ChangeLayer(Layer.Char);
            _started = true;
        }
        // Checked on every call, including the setup call, so an artifact that is already learned
        // completes the quest on the first poll.
        if (GameVars.Instance.artifacts.IsLearned(Artifacts.ArtifactTypes.WoodooDoll))
        {
            return true;
        }
        return false;
    }

    public bool PostComplete()
    {
        GameVars.Instance.artifacts.GetArtifact(Artifacts.ArtifactTypes.RabbitBone);
        throw new System.NotImplementedException();
    }
}
