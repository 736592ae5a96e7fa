/*
 * Runs the mermaid rescue. The first call shows the mermaid character and queues an assistant
 * dialog. It then arms the Mermaid component on event object 0 with a mana cost and a teleport
 * target taken from object 1, and waits for its OnMermaidTeleported callback. If either link is
 * missing, it logs an error and ends the quest. The saved state holds the teleported flag and the
 * started flag.
 */
using System.Collections.Generic;

using UnityEngine;

[Quest(QuestsId.HelpMermaid)]
public partial class QuestEvent_HelpMermaid : IQuestEvent
{
    /// <summary>
    /// Copied onto the Mermaid component each time the quest arms it.
    /// </summary>
    private const int HelpMermaidManaCost = 100;

    private List<object> args;

    //-------------------------------

    private bool _mermaidActivated = false;
    /// <summary>
    /// Set only by OnMermaidTeleported. Completion waits on this flag.
    /// </summary>
    private bool _mermaidTeleported = false;
    /// <summary>
    /// Saved so that a restored quest does not show the intro dialog again.
    /// </summary>
    private bool _started = false;

    //-------------------------------

    public List<object> ArgsEvent()
    {
        this.args = new List<object>();

        // Layout: index 0 is the teleported flag and index 1 is the started flag. startArgsEvent
        // must read the same order.
        this.args.Add(this._mermaidTeleported);
        this.args.Add(this._started);

        return this.args;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
        this._mermaidTeleported = (bool)inputArgs[0];
        this._started = (bool)inputArgs[1];
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        if (!this._started)
        {
            CharacterGui.Draw(Characters.Mermaid);
            DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Assistant, LocalizationVars.Instance.localizationStory.GetString("ids_tutorialcastchar"), false, true));
            this._started = true;
        }

        // _mermaidActivated is not saved, so a restored quest arms the mermaid again. Example:
        // restored with teleported true, the first call arms it and returns false, and the second
        // call returns true.
        if (!this._mermaidActivated)
        {
            List<GameObject> eventObjects = eGameEvent.objectsForEvent;

            GameObject mermaidGO = eventObjects[0];
            Mermaid mermaidComponent = mermaidGO.GetComponent<Mermaid>();
            GameObject mermaidTeleportPos = eventObjects[1];
            // Arming needs both the component and the teleport target. The collider is enabled
            // only here.
            if (mermaidComponent != null && mermaidTeleportPos != null)
            {
                mermaidComponent.HelpMermaidManaCost = HelpMermaidManaCost;
                mermaidComponent.placeToMove = mermaidTeleportPos.transform;
                mermaidComponent.OnMermaidTeleported += this.OnMermaidTeleported;
                mermaidGO.collider.enabled = true;
                this._mermaidActivated = true;
                return false;
            }

            // Logs which link is missing, then returns true so the quest does not wait on a
            // mermaid that cannot be used.
            if (mermaidComponent == null)
            {
                Debug.LogError("cannot find mermaid object. Please, link it in 'Help Mermaid' Quest");
            }
            else
            {
                Debug.LogError("cannot find place mermaid teleport to. Please, link it in 'Help Mermaid' Quest");
            }

            return true;
        }
        else if (!this._mermaidTeleported)
        {
            return false;
        }

        return true;
    }

    private void OnMermaidTeleported(object sender)
    {
        this._mermaidTeleported = true;
    }
}
