/*
 * Relays an animation identifier to any subscribers of AnimationEvent; the component requires an
 * Animation component on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationEventHolder : MonoBehaviour
{
    public delegate void OnAnimationEventHandler(CharacterVars.Animations i);
    public event OnAnimationEventHandler AnimationEvent;

    public void CallEvent(CharacterVars.Animations i)
    {
        if (AnimationEvent != null)
            AnimationEvent(i);
    }
}
