/*
 * Serializable float range whose GetRandom property returns a new Random.Range(from, to) value on
 * each read.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class RandomInspector
{

    public float from, to;

    public RandomInspector(float from, float to)
    {
        this.from = from;
        this.to = to;
    }

    public float GetRandom
    {
        get { return UnityEngine.Random.Range(from, to); }
    }
}
