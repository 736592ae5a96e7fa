/*
 * On the first StartEvent call it queues an Assistant dialog, spawns a character through
 * CharacterLepreQuest.Spawn and points the quest arrow at it. Later calls complete once that
 * object compares equal to null. The start flag is not passed through ArgsEvent, so a new instance
 * spawns again.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestEvent_Lepra : IQuestEvent
{
    private bool _isAttack;
    private GameObject lepra;
    bool start =true;
    public List<object> ArgsEvent()
    {
        return null;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
       
    }

    public bool StartEvent(GameEvent eGameEvent)
    {

        
        if (start)
        {
            DialogStructure.AddDialog(new DialogStructure(DialogStructure.Characters.Assistant, LocalizationVars.Instance.localizationStory.GetString("ids_lepratext"),false));
            lepra = CharacterLepreQuest.Spawn(eGameEvent);
            eGameEvent.arrowPointGameObject = new List<GameObject>();
            eGameEvent.arrowPointGameObject.Add(lepra);
            // Clearing the flag and returning false means completion is checked only from the
            // second call on.
            start = false;
           
            return false;
        
        }
        else
        {
            if (lepra != null)
            {
                return false;
            }
            
        }
        return true;
    }

    public bool PostComplete()
    {
        throw new System.NotImplementedException();
    }
}
