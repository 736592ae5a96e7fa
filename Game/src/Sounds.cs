using UnityEngine;

/// <summary>
/// Keeps the volume of the object's audio sources at the sounds volume of the settings.
/// </summary>
public class Sounds : MonoBehaviour
{
    void Update()
    {
        foreach (AudioSource source in GetComponents<AudioSource>())
            source.volume = GameSettings.Instance.sSounds;
    }
}
