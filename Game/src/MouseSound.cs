/*
 * Plays the assigned clip through Audio whenever MouseEnter is called.
 */
using UnityEngine;

public class MouseSound : MonoBehaviour
{
    public AudioClip sound;

    public void MouseEnter()
    {
        Audio.Play(sound);
    }
}
