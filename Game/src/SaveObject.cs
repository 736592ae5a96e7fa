/*
 * Component holding only a serialized list of GameObjects, set in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveObject : MonoBehaviour
{
    public List<GameObject> game;
}
