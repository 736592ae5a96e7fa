/*
 * Puts the object on layer 0 through ChangeLayerRecursive while
 * SystemVars.ExtrasensoryQuestActivated is set, and on layer 11 otherwise. After Start it
 * re-applies the layer only when the flag changes.
 */
using UnityEngine;

public class Extrasensory : MonoBehaviour
{
    private bool _isVisible;

    void Start()
    {
        _isVisible = SystemVars.ExtrasensoryQuestActivated;
        ChangeLayerRecursive.ChangeLayer(transform, SystemVars.ExtrasensoryQuestActivated ? 0 : 11);
    }

    void FixedUpdate()
    {
        if (SystemVars.ExtrasensoryQuestActivated != _isVisible)
        {
            ChangeLayerRecursive.ChangeLayer(transform, SystemVars.ExtrasensoryQuestActivated ? 0 : 11);
            _isVisible = SystemVars.ExtrasensoryQuestActivated;
        }
    }
}
