/*
 * Whenever the animation object is playing nothing, crossfades to a random clip from AnimationRun,
 * which must be non-empty. The object defaults to this GameObject, and MouseOver crossfades to
 * AnimationRunMouse unless that name is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomAnimation : MonoBehaviour
{
    public List<string> AnimationRun;
    public string AnimationRunMouse;

    public GameObject animationObject;

    void Awake()
    {
        if (animationObject == null)
        {
            animationObject = gameObject;
        }
    }

    void Update()
    {
        if(!animationObject.animation.isPlaying)
            animationObject.animation.CrossFade(AnimationRun[Random.Range(0, AnimationRun.Count)]);
    }

    public void MouseOver()
    {
        if(AnimationRunMouse !=string.Empty)
            animationObject.animation.CrossFade(AnimationRunMouse);
    }
}
