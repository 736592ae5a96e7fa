/*
 * Spawns groups of skeleton characters by cloning its own game object at the dark cab position and
 * running a coroutine on the clone. The coroutine waits five seconds and spawns one skeleton at
 * each spawn point index, each walking toward the town centre work point. It then waits five more
 * seconds and destroys the clone. Other.CharsOrderQuantity counts characters ordered but not yet
 * spawned, and CharsSpawnAmount holds the pending group size until spawning ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class DarkCab : MonoBehaviour
{
    private GameObject _darkCab;
    
    public void CharsOrder(int charsQuantity)
    {
        GameObjectsDictionaryLinks.Links.CharsSpawnAmount = charsQuantity;
        CharsOrder(charsQuantity, null);
    }

    public void CharsOrder(int charsQuantity, List<ICharacter.BehaviourState> states)
    {
        GameObjectsDictionaryLinks.Links.CharsSpawnAmount = charsQuantity;
        Vector3 rotation = new Vector3(0, 131, 0);
        // Each order makes its own clone, so several orders can be in flight at once.
        _darkCab = Instantiate(gameObject, GameObjectsDictionaryLinks.Links.DarkCabPos.position, Quaternion.Euler(rotation)) as GameObject;
        // The coroutine runs on the clone, so its lifetime is tied to the clone rather than to
        // this instance.
        _darkCab.GetComponent<DarkCab>().StartCoroutine(CharsAppear(charsQuantity, false, states));
    }

    public void CharsOrderQuest(int charsQuantity)
    {
        GameObjectsDictionaryLinks.Links.CharsSpawnAmount = charsQuantity;
        CharsOrderQuest(charsQuantity, new List<ICharacter.BehaviourState>());
    }

    public void CharsOrderQuest(int charsQuantity, List<ICharacter.BehaviourState> states)
    {
        GameObjectsDictionaryLinks.Links.CharsSpawnAmount = charsQuantity;
        Vector3 rotation = new Vector3(0, 131, 0);
        _darkCab = Instantiate(gameObject, GameObjectsDictionaryLinks.Links.DarkCabPos.position, Quaternion.Euler(rotation)) as GameObject;
        _darkCab.GetComponent<DarkCab>().StartCoroutine(CharsAppear(charsQuantity, true, states));
    }

    private System.Collections.IEnumerator CharsAppear(int quantity, bool isSpawnQuest, List<ICharacter.BehaviourState> states)
    {
        // StartCoroutine runs this first step at once, so the clone is captured locally before a
        // later order can overwrite _darkCab.
        GameObject darkCab = _darkCab;
        Other.CharsOrderQuantity += quantity;
        GameObjectsDictionaryLinks.Links.CharsSpawnAmount = quantity;
        yield return new WaitForSeconds(5);
        List<Transform> skeletonSpawnPos = GameObjectsDictionaryLinks.Links.CharactersVars.SkeletonSpawnPos;

        for (int j = 0; j < 1; j++)
        {
            // quantity must not exceed the number of skeleton spawn positions, since position i is
            // read for each skeleton.
            for (int i = 0; i < quantity; i++)
            {
                // Each skeleton starts in the Walk state, heading to
                // TownCenterBuilding.WorkPointPos.
                ICharacter skeleton = ICharacter.SpawnQuest(GameObjectsDictionaryLinks.Links.CharactersVars.SkeletonPrefab, skeletonSpawnPos[i].transform.position, new ICharacter.BehaviourState(typeof(Walk), null, TownCenterBuilding.WorkPointPos));
                skeleton.AfterSpawn();
                // Decremented once per spawn, which undoes the increment above by the time the
                // loop ends.
                Other.CharsOrderQuantity--;
            }
        }

        GameObjectsDictionaryLinks.Links.CharsSpawnAmount = 0;
        yield return new WaitForSeconds(5);
        Destroy(darkCab);
    }
}
