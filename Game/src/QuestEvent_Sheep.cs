/*
 * Runs a click-the-sheep quest. The first StartEvent call draws Flutter, puts the sheep
 * (objectsForEvent[0]) on the Default layer, hooks its ClickableObject.OnClick, aims the arrow at
 * it and sets the comment. OnSheepClicked handles the clicks: the first shows a dialog and sets
 * _started; a later click completes only once FakeGold is learned, and otherwise posts a message
 * naming that artifact. After the completing click, the next StartEvent moves the sheep onto
 * objectsForEvent[1] and plays a comic. Only _started goes through ArgsEvent and startArgsEvent.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestEvent_Sheep : IQuestEvent
{
    private List<object> args;

    private bool _questInitialized;

    private List<GameObject> _objects;
    private GameObject _sheep;
    private bool _sheepClicked;
    private bool _started;

    public List<object> ArgsEvent()
    {
        args = new List<object>();
        args.Add(_started);
        return args;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
        _started = (bool)inputArgs[0];
    }

    public bool  StartEvent(GameEvent eGameEvent)
    {
        if (!_questInitialized)
        {
            CharacterGui.Draw(Characters.Flutter);
            _objects = eGameEvent.objectsForEvent;
            _sheep = _objects[0];
            _sheep.ChangeLayer(Layer.Default);
            ClickableObject sheepClickable = _sheep.GetComponent<ClickableObject>();
            // If the component is missing, only an error is logged and setup still finishes, with
            // no click handler attached.
            if (sheepClickable != null)
            {
                sheepClickable.OnClick += OnSheepClicked;
            }
            else
            {
                UnityEngine.Debug.LogError("Can't find ClickableObject component on the sheep. Please check");
            }
            eGameEvent.arrowPointGameObject = new List<GameObject> {_objects[0]};
            _questInitialized = true;
            eGameEvent.comment = string.Format(LocalizationVars.Instance.localizationStory.GetString("ids_sheepcomment"));
        }

        if (_sheepClicked)
        {
            // objectsForEvent[1] serves as a placement target. The sheep takes its position and
            // rotation and its collider is turned off. The target is then registered with
            // Other.AddDestroy, destroyed and removed.
            _sheep.transform.position = _objects[1].transform.position;
            _sheep.transform.rotation = _objects[1].transform.rotation;
            _sheep.collider.enabled = false;
            Other.AddDestroy(_objects[1].transform);
            UnityEngine.Object.Destroy(_objects[1]);
            // _objects is the same list object as eGameEvent.objectsForEvent, so this RemoveAt
            // also shrinks the event's list, leaving one entry.
            _objects.RemoveAt(1);
             Comics.Play(2);
            return true;
        }

        return false;
    }
    private void OnSheepClicked(ClickableObject sender)
    {
        // If startArgsEvent restored _started as true, the dialog is skipped and the first click
        // can already complete the quest.
        if (!_started)
        {
            DialogStructure.AddDialog(
                new DialogStructure(DialogStructure.Characters.Assistant,
                    LocalizationVars.Instance.localizationStory.GetString("ids_sheepgold"),false)
                );
            _started = true;
        }
        else if (GameVars.Instance.artifacts.IsLearned(Artifacts.ArtifactTypes.FakeGold))
        {
            // Unsubscribing before setting the flag keeps later clicks from running this handler
            // again.
            sender.OnClick -= OnSheepClicked;
            _sheepClicked = true;
        }
        else
        {
            MessageSystem.AddMessage(string.Format(LocalizationVars.Instance.localizationStrings.GetString("ids_needArtifact"), Artifacts.GetLocalizationString(Artifacts.ArtifactTypes.FakeGold)));
        }
    }

    public bool PostComplete()
    {
        throw new System.NotImplementedException();
    }
}
