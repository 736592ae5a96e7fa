using UnityEngine;

public static class Audio
{
    public enum Type
    {
        strike,
        newLand,
        money1,
        circus,
        Settings,
        QuestEnd,
        QuestBegin
    }

    /// <summary>
    /// False while a save loads: nothing is played then.
    /// </summary>
    public static bool On = true;

    public static void Play(Type type)
    {
        Play(Resources.Load("Sounds/" + type) as AudioClip);
    }

    /// <summary>
    /// Plays the clip on a source of its own, which is destroyed when the clip ends.
    /// </summary>
    public static AudioSource Play(AudioClip clip)
    {
        if (!On || clip == null)
            return null;

        GameObject go = new GameObject("Sound");
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = false;
        source.volume = GameSettings.Instance.sSounds;
        go.AddComponent<Sounds>();
        go.AddComponent<OneShot>();
        source.Play();
        return source;
    }

    private class OneShot : MonoBehaviour
    {
        void Update()
        {
            if (!GetComponent<AudioSource>().isPlaying)
                Destroy(gameObject);
        }
    }
}
