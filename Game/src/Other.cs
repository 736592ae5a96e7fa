/*
 * Holds static session flags and the list of objects removed from the scene, which
 * SerializableOther saves and restores. Each removed object is recorded as DestroyData, keyed by
 * its position text plus name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Other {

    public static bool Intro = false;
    public static bool Intro1 = false;
    public static List<DestroyData> DestroyObj = new List<DestroyData>();
    public static int CharsOrderQuantity = 0;

    [Serializable]
    public class DestroyData
    {
        public String id;
        public String name;
        public String tag;
        public DestroyData(Transform GO)
        {
            name = GO.name;
            id = GO.transform.position + GO.name;
            name = GO.name;
            tag = GO.tag;
        }
    }

    public static void AddDestroy(Transform GO)
    {
        if (DestroyObj == null)
        {
            DestroyObj = new List<DestroyData>();
        }
        DestroyData data = new DestroyData(GO);
        // An entry whose id is already recorded is skipped, so adding the same object twice keeps
        // one entry.
        if (!DestroyObj.Exists(d => d != null && d.id == data.id))
        {
            DestroyObj.Add(data);
        }
        
    }
    public static void AddDestroy(GameObject GO)
    {
      
    AddDestroy(GO.transform);
       
    }
}
