/*
 * Holds the character animation and type enums, plus a lazily built, cached table of localized
 * names split into man and woman sets by key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterVars
{
  /// <summary>
  /// Stays null until a call finds both name sets non-empty, so a failed build is retried on the
  /// next call.
  /// </summary>
  private static Dictionary<CharTypes, Dictionary<string, string>> _names;

  /// <summary>
  /// Keys containing "ghostman" go to GhostMan and those containing "ghostwoman" to GhostWoman;
  /// after the first good build it recurses once to pick. The lookup key is "ids_" plus type plus
  /// index, so keys must be numbered 0 to count-1 (4 woman names need ids_ghostwoman0 to 3).
  /// QuestSkelet has no set and gets an empty string and an error.
  /// </summary>
  public static String GetRandomName(CharTypes type)
  {
    if (_names == null)
    {
      var namesDict = LocalizationVars.Instance.localizationNames.GetDictionary();

      Dictionary<string, string> manNames = new Dictionary<string, string>();
      Dictionary<string, string> womanNames = new Dictionary<string, string>();

      foreach (var pair in namesDict)
      {
        if (pair.Key.Contains(CharTypes.GhostMan.ToString().ToLower()))
        {
          manNames.Add(pair.Key, pair.Value);
        }
        else if (pair.Key.Contains(CharTypes.GhostWoman.ToString().ToLower()))
        {
          womanNames.Add(pair.Key, pair.Value);
        }
      }
      if (manNames.Count > 0 && womanNames.Count > 0)
      {
        _names = new Dictionary<CharTypes, Dictionary<string, string>> { { CharTypes.GhostMan, manNames }, { CharTypes.GhostWoman, womanNames } };
        return GetRandomName(type);
      }
    }
    else if (_names.ContainsKey(type) && _names[type].Count > 0)
    {
      var typeNames = _names[type];
      var index = UnityEngine.Random.Range(0, typeNames.Count);
      return typeNames["ids_" + type.ToString().ToLower() + index];
    }
    UnityEngine.Debug.LogError(" :: No " + type + "'s names!");
    return string.Empty;
  }

	/// <summary>
	/// Ordinals index BaseCharacter.faceTexures, so reordering members changes which face texture
	/// each animation shows.
	/// </summary>
	public enum Animations
	{
    idle,
    walk,
    brake,
    happy,
    discontent,
    discontent1,
    build,
    good,
    fear,
    gather,
    water,
    chop,
    cook,
    cook1,
    carry,
    hoe,
    walktired,
    walkhunger,
    trade,
    hotel,
    drag,
    juggles,
    bulb,
    hack,
    workshop,
    fire,
    saws,
    eating,
    beehive,
  }

  public enum CharTypes
  {
    GhostMan,
    GhostWoman,
    QuestSkelet,
  }

}
