/*
 * Replaces SystemVars.Instance.EnemiesList on the first StartEvent call and completes once that
 * list is empty. On completion it moves objectsForEvent[0] to the MiniGame layer and calls
 * Comics.Play(5).
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestEvent_LepraComix : IQuestEvent
{
    private bool start=true;
    public List<object> ArgsEvent()
    {
        return null;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
        
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        List<GameObject> objects = eGameEvent.objectsForEvent;
        if (start == true)
        {
            // The list is replaced with an empty one, so on this same call the count check below
            // finds zero enemies.
            SystemVars.Instance.EnemiesList = new List<BaseEnemy>();
            start = false;
        }
        if (SystemVars.Instance.EnemiesList.Count > 0)
        {
            return false;
        }

        objects[0].ChangeLayer(Layer.MiniGame);
        Comics.Play(5);
        return true;
    }

    public bool PostComplete()
    {
        throw new System.NotImplementedException();
    }
}
