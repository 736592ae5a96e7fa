/*
 * Shows the ghost meshes and plays a named animation for a given number of seconds. It hides them
 * and stops the animation once the countdown drops below zero.
 */
using UnityEngine;

public class CircusGhost:MonoBehaviour
{
    public Transform[] meshs;

    public string nameAnimation;
    public float time;
    public bool play = true;

    public void Play(float lifeTime)
    {
        play = true;
        time = lifeTime;
        foreach (Transform meshTransform in meshs)
            meshTransform.renderer.enabled = true;
        animation.CrossFade(nameAnimation);
    }

    public void Stop()
    {
        foreach (Transform meshTransform in meshs)
            meshTransform.renderer.enabled = false;
        animation.Stop();
    }

    void Update()
    {
        // play makes Stop run once per countdown. Because play starts true, a ghost that never got
        // Play is also hidden once time goes negative.
        if (time < 0)
        {
            if (play)
            {
                play = false;
                Stop();
            }
        }
        else
        {
            time -= Time.deltaTime;
        }
    }
}
