/*
 * Fade.use is set to the instance that woke last. AppearAlpha starts a coroutine that moves a
 * material's color alpha linearly between two values over a given number of seconds.
 */
using System.Collections;
using UnityEngine;

public class Fade : MonoBehaviour
{
    public static Fade use;

    void Awake()
    {
        use = this;
    }

    /// <summary>
    /// Takes the material's alpha from `from` to `to` over `time` seconds.
    /// </summary>
    public void AppearAlpha(Material material, float from, float to, float time)
    {
        StartCoroutine(Alpha(material, from, to, time));
    }

    private IEnumerator Alpha(Material material, float from, float to, float time)
    {
        float elapsed = 0f;
        while (elapsed < time)
        {
            SetAlpha(material, from + (to - from) * (elapsed / time));
            yield return null;
            elapsed += Time.deltaTime;
        }
        // This sets exactly `to` even when elapsed overshoots. If time is zero or less, the loop
        // is skipped and only this runs.
        SetAlpha(material, to);
    }

    private static void SetAlpha(Material material, float alpha)
    {
        Color color = material.color;
        color.a = alpha;
        material.color = color;
    }
}
