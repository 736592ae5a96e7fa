/*
 * Holds the object on layer 0 with its Extrasensory component off, and counts
 * timeToShowExtrasensoryMan down only while WinAPI.isFocus is true. When the count reaches zero it
 * enables Extrasensory and disables itself.
 */
using UnityEngine;

public class ExtrasensoryAltar : MonoBehaviour
{
    public float timeToShowExtrasensoryMan;
    private Extrasensory _extrasensory;

    void Start()
    {
        _extrasensory = gameObject.GetComponent<Extrasensory>();
        ChangeLayerRecursive.ChangeLayer(transform, 0);
        _extrasensory.enabled = false;
    }

    void FixedUpdate()
    {
        if (timeToShowExtrasensoryMan > 0)
        {
            if (WinAPI.isFocus)
                timeToShowExtrasensoryMan -= Time.fixedDeltaTime;
        }
        else
        {
            _extrasensory.enabled = true;
            enabled = false;
        }
    }
}
