/*
 * Plays the strike sound when a mouse press on this object ends.
 */
using UnityEngine;

public class StoneObjectClick : MonoBehaviour
{
    public void OnMouseUp()
    {
        Audio.Play(Audio.Type.strike);
    }
}
