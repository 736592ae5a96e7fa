/*
 * Holds inspector data for random quests attached to buildings. Each quest pairs a needed product
 * with an award product, each raised by its own increment, and the component also keeps a shared
 * cooldown, lifetime timers and the active quest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomQuests : MonoBehaviour
{
    [Serializable]
    public class QuestGameObject
    {
        public BaseBuilding questHolderBuilding = null;
        public List<RandomQuest> quests = null;
    }

    [Serializable]
    public class RandomQuest
    {
        public GUIContent nameAndIcon = new GUIContent("quest");
        public Products.ProductItem neededProduct = new Products.ProductItem(Products.ProductTypes.Food, 5);
        public int neededProductIncrement = 5;
        public Products.ProductItem awardProduct = new Products.ProductItem(Products.ProductTypes.Gold, 10);
        public int awardProductIncrement = 10;
        public RandomInspector questCooldown = new RandomInspector(2.0f, 5.0f);
        [HideInInspector]
        public int c = 0;
        [HideInInspector]
        public float questColldownElapsed = 0;

        public int buildingLvl = 0;

        [HideInInspector]
        public Vector3 point;
        [HideInInspector]
        public Bounds goBounds;

        /// <summary>
        /// Raises both amounts by their increments; with the defaults, 5 food for 10 gold becomes
        /// 10 food for 20 gold.
        /// </summary>
        public void Increase()
        {
            this.neededProduct.Amount += this.neededProductIncrement;
            this.awardProduct.Amount += this.awardProductIncrement;
        }

        /// <summary>
        /// Draws a new cooldown value from questCooldown into questColldownElapsed.
        /// </summary>
        public void Reset()
        {
            this.questColldownElapsed = this.questCooldown.GetRandom;
        }
    }

    public RandomInspector questCooldown = new RandomInspector(2, 5);
    public List<QuestGameObject> randomQuests;
    public float questLifeTime = 10;
    public float questLifeTimeElapsed = 0;
    public float questCooldownElapsed = 0;
    // active quest associated info
    [HideInInspector]
    public RandomQuest activeQuest = null;
}
