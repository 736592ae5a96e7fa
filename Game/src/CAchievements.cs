/*
 * Keeps one completion flag per achievement type in a dictionary that the constructor fills with a
 * fresh entry for every enum value, None included. GetAchieviement marks a type complete and
 * ignores None. Each Achievement builds its localized name and description from its type's enum
 * name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Achievements  {
	public enum AchievementType : int
	{
		None = 0,
		AchLoc = 1,
		AchCast = 2,
		AchRpr = 3,
		AchBld = 4,
		AchDef = 5,
		AchMana = 6,
		AchTrade = 7,
		AchCook = 8,
		AchSvnr = 9,
		AchRes = 10,
		AchFood = 11,
		AchGold = 12,
		AchTech = 13,
		AchSeek = 14,
		AchTime = 15,
		AchTony = 16,
		AchWitch = 17,
		AchGolem = 18,
		AchMummy = 19,
		AchShaman = 20,
		AchEsper = 21,
		AchPop = 22,
		AchScout = 23,
		AchFinal = 24
	}

    public Dictionary<AchievementType, Achievement> achievementsDictionary;

    public void GetAchieviement(AchievementType type){
		if(type == AchievementType.None)
		   return;
        // The indexer cannot miss a defined type, because the constructor adds every enum value.
        achievementsDictionary[type].isComplete = true;
    }

    public Achievements()
    {
        achievementsDictionary = new Dictionary<AchievementType, Achievement>();
        foreach (AchievementType item in Enum.GetValues(typeof(AchievementType)) ) //заполнение словаря объектов достижений
	    {		 
            achievementsDictionary.Add(item, new Achievement { type = item });
	    }
    }
}

[Serializable]
public class Achievement
{
    public string name{
        get
        {
            // The key is the prefix joined to the enum name, so AchCast gives "ids_nameAchCast".
            return LocalizationVars.Instance.localizationAchievement.GetString("ids_name" + type);
        }
    }

    public string description{
        get{
            return LocalizationVars.Instance.localizationAchievement.GetString("ids_desc" + type);
        }
    }

    public Achievements.AchievementType type;
    public bool isComplete;

}
