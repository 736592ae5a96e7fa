/*
 * Keeps the assigned animation object on its "idle" clip, crossfading back whenever that clip is
 * not playing.
 */
using UnityEngine;

public class Leprechaun : MonoBehaviour
{
    public GameObject animationObject;

    void Start()
    {
    }

    void Update()
    {
        if (!animationObject.animation.IsPlaying("idle"))
        {
            animationObject.animation.CrossFade("idle");
        }
    }
}
