/*
 * Shows how much of the gallery is unlocked, based on two bonus counters. Bonus 1 decides how many
 * character slots swap their question placeholder for the revealed figure, and bonus 0 decides how
 * many pictures are switched on. Everything is set once, in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gallery : MonoBehaviour
{

    [System.Serializable]
    public class Data
    {
        public GameObject question;
        public GameObject obj;
    }

    public List<Data> characters;

    public List<GameObject> picture;

    // Use this for initialization
    void Start()
    {
        int step = 0;

        var max = 0;
        if (Bonuses._bonuses[1].amount == Bonuses._bonuses[1].maxAmount)
        {
            max = characters.Count;
        }
        else
        {
            // Integer division makes the reveal stepwise. For example, 10 characters with
            // maxAmount 4 and amount 3 give 3 * (10 / 4) = 3 * 2 = 6; only a full amount reveals
            // every slot.
            max = Bonuses._bonuses[1].amount * (characters.Count / Bonuses._bonuses[1].maxAmount);
        }
        foreach (var data in characters)
        {
            if (step < max)
            {
                data.question.active = false;
                step++;
            }
            else
            {
                // A locked slot hides its figure and each of the figure's child objects.
                data.obj.active = false;
                foreach (Transform child in data.obj.GetComponentsInChildren<Transform>())
                {
                    child.gameObject.active = false;
                }
            }
        }

        step = 0;
        if (Bonuses._bonuses[0].amount == Bonuses._bonuses[0].maxAmount)
        {
            max = picture.Count;
        }
        else
        {
            max = Bonuses._bonuses[0].amount * (picture.Count / Bonuses._bonuses[0].maxAmount);
        }
        foreach (var data in picture)
        {
            if (step < max)
            {
                data.active = true;
                step++;
            }
            else
            {
                // Pictures past the limit are left in whatever state they already have.
                break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
	
    }
}
