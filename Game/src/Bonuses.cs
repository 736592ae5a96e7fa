/*
 * Shared bonus counters: a static list with one entry per bonus kind, each holding its current
 * amount, its cap and its icon.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Bonuses
{
    public class DataBonus
    {
        public int amount;
        public int maxAmount;
        public Texture icon;
    }

    /// <summary>
    /// 0: scrolls, 1: statues.
    /// </summary>
    public static List<DataBonus> _bonuses = new List<DataBonus>
    {
        new DataBonus { maxAmount = 6 },
        new DataBonus { maxAmount = 8 }
    };
}
