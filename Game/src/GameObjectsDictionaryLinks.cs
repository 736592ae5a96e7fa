/*
 * Caches one lazily built instance holding the registry component found on MainLocation; Links
 * rebuilds that instance whenever the cached component reads as null.
 */
using UnityEngine;


public class GameObjectsDictionaryLinks
{
    GameObjectsDictionary _links;

    public static GameObjectsDictionaryLinks _instance;

    private GameObjectsDictionaryLinks()
    {
        // If no object named MainLocation exists, Find returns null and this line throws.
        _links = GameObject.Find("MainLocation").GetComponent<GameObjectsDictionary>();
    }
    public static GameObjectsDictionary Links
    {
        get
        {
            // Unity's overloaded == reports a destroyed component as null, so this catches a stale
            // reference.
            if (Instance._links == null)
            {
                _instance = new GameObjectsDictionaryLinks();
            }
           
            return Instance._links;
        }
    }

    public static GameObjectsDictionaryLinks Instance
    {
        get
        {

            return _instance ?? ( _instance = new GameObjectsDictionaryLinks());
        }
        set
        {
            _instance = value;
        }
    }
}
