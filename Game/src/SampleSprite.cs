using UnityEngine;

/// <summary>
/// A textured sprite quad; Size is its size in pixels.
/// </summary>
public class SampleSprite : MonoBehaviour
{
    public bool PixelCorrect;
    public Vector2 Size;
}
