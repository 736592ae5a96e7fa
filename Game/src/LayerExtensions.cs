/*
 * Adds ChangeLayer extensions to GameObject: both overloads hand a layer index to
 * ChangeLayerRecursive, and the Layer overload passes its enum value as that index.
 */
using UnityEngine;

public static class LayerExtensions
{
    public static void ChangeLayer(this GameObject go, int layer)
    {
        ChangeLayerRecursive.ChangeLayer(go, layer);
    }

    public static void ChangeLayer(this GameObject go, Layer layer)
    {
        ChangeLayerRecursive.ChangeLayer(go, (int)layer);
    }
}
