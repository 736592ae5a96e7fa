/*
 * Builds, on Start, a static map from character animation to sound clip out of the inspector list.
 * The map is null until some instance runs Start. Each instance's Start replaces it, and a
 * repeated animation key makes Dictionary.Add throw.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// отвечает за издание звуков скелетов
/// </summary>
public class SoundsCharacters : MonoBehaviour {

    [System.Serializable]
    public class SoundData
    {
        public CharacterVars.Animations _key;
        public AudioClip _value;
    }

    /// <summary>
    /// список данных звуков
    /// </summary>
    public List<SoundData> sounds;

    public static Dictionary<CharacterVars.Animations, AudioClip> animationSounds;

  
    private void Start() {
            animationSounds = new Dictionary<CharacterVars.Animations, AudioClip>();
            foreach (var element in sounds) {
                animationSounds.Add(element._key, element._value);
            }
    }
}
