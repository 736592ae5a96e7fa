/*
 * Fades the child renderer's material in when the object starts; FadeDestroy removes the object at
 * once without fading.
 */
using UnityEngine;

public class DecorObjectAppearance : MonoBehaviour
{
    public Renderer childRenderer;

	// Use this for initialization
	void Start()
	{
        Fade.use.AppearAlpha(childRenderer.material, 0, 1, 2);
	}

    public void FadeDestroy()
    {
        Destroy(gameObject);
    }
}
