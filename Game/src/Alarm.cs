/*
 * Raising the alarm queues a Panic state for every character and hooks Update onto the per-frame
 * event. Update watches the enemy list, and when it is empty Off reverts each character and
 * unhooks itself, so On must run first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class Alarm
{
    static Alarm _instance;

    // constructor
    public Alarm()
    {
    }

    // accessors
    public static Alarm Instance { get { if (_instance == null) _instance = new Alarm(); return _instance; } }

    // method dispatched whenever event is received

    public static void Update(object sender, EventArgs e)
    {
        if (SystemVars.Instance.EnemiesList.Count == 0)
        {
            Off();
        }

    }
    public static void On()
    {
        for (int i = 0; i < SystemVars.Instance.CharacterList.Count; i++)
        {
            // Each character gets a one-item list holding a Panic state bound to its own
            // gameObject.
            SystemVars.Instance.CharacterList[i].InsertStateList(new List<ICharacter.BehaviourState>() { new ICharacter.BehaviourState(typeof(Panic), SystemVars.Instance.CharacterList[i].gameObject) });
        }
        GameObjectsDictionaryLinks.Links.UpdateEvent += Update;
    }
    public static void Off()
    {
        for (int i = 0; i < SystemVars.Instance.CharacterList.Count; i++)
        {
            // Speed is divided by five, so 10 becomes 2.
            SystemVars.Instance.CharacterList[i].GetComponent<AStarAI>().speed /= 5;
            SystemVars.Instance.CharacterList[i].gameObject.layer = (int)Layer.Char;
            // Only direct children get the layer; deeper descendants keep theirs.
            for (int j = 0; j < SystemVars.Instance.CharacterList[i].gameObject.transform.GetChildCount(); j++)
            {
                SystemVars.Instance.CharacterList[i].gameObject.transform.GetChild(j).gameObject.layer = (int)Layer.Char;
            }
            SystemVars.Instance.CharacterList[i].NextState();

        }

        // Unsubscribing stops the per-frame checks, so Off fires once per On.
        GameObjectsDictionaryLinks.Links.UpdateEvent -= Update;
    }
}
