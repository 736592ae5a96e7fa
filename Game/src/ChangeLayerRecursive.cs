/*
 * Sets the layer of an object and all its descendants. When the change involves layer 9, it may
 * rescan pathfinding and refresh the work waypoints of any BaseBuilding components. The public
 * overloads take a GameObject or a Transform, and both share the recursive DoChangeLayer helper.
 */
using UnityEngine;

public class ChangeLayerRecursive {
	public enum Layers
	{
		Default = 0,
		PopupCutscene = 9,
		Dialog = 11
	}

	 public ChangeLayerRecursive() : base() {
	}

	public static void ChangeLayer(GameObject root, Layers layer) {
		ChangeLayer(root, (int)layer);
	}

	public static void ChangeLayer(GameObject root, Layers layer, bool shouldRescan) {
		ChangeLayer(root, (int)layer, shouldRescan);
	}
	
	public static void  ChangeLayer(GameObject root, int layer) {
        // Defaults to rescanning pathfinding.
        ChangeLayer(root, layer, true);
    }

	public static void  ChangeLayer(GameObject root, int layer, bool shouldRescan)
	{
	    if (root == null) {
	        Debug.Log("ChangeLayer root==null");
	        return ;
	    }
	    // The old layer is read before the change so that a move from 9 to 11 can be detected.
	    int oldLayer = root.layer;

	    if (root != null) {
	        ChangeLayerRecursive.DoChangeLayer(root.transform, layer);
	    }

	    if (shouldRescan){
	        // A rescan runs when the target is 9, or when the object moves from 9 to 11.
	        if (layer==9||(oldLayer==9&&layer==11)){
	            var pathfinder = GameObjectsDictionaryLinks.Links.PathfindingSystem;
	            pathfinder.ScanWithGUI();
	        }

	    }
        if (layer == 9)
        {
            var preBuilder = root.GetComponent<BaseBuilding>();
            if (preBuilder != null)
                preBuilder.CheckWorkWaypoints();
            // GetComponentsInChildren also returns components on root itself, so a BaseBuilding on
            // root is checked here as well.
            var others = root.GetComponentsInChildren<BaseBuilding>();
            foreach (var other in others)
            {
                other.CheckWorkWaypoints();
            }
        }


	}

	public static void  ChangeLayer(Transform root, int layer) {
        ChangeLayer(root, layer, true);
    }

    public static void ChangeLayer(Transform root, int layer, bool shouldRescan)
    {
	    if (root == null || root.transform == null) {
	        return ;
	    }

	    int oldLayer = root.gameObject.layer;


        // Root is set directly and its children recursively, which gives the same result as
        // DoChangeLayer on root.
        root.gameObject.layer = layer;
	
	
	    foreach (Transform child in root) {
	        ChangeLayerRecursive.DoChangeLayer(child, layer);
	    }

        if (shouldRescan)
        {
            // Unlike the GameObject overload, this skips the rescan when moving from 17 to 9. A
            // move from 9 to 11 still rescans.
            if ((layer == 9 && oldLayer != 17) || (oldLayer == 9 && layer == 11))
            {
                var pathfinder = GameObjectsDictionaryLinks.Links.PathfindingSystem;
                pathfinder.ScanWithGUI();
            }

        }
	    if (layer==9) {
	        var preBuilder = root.GetComponent<BaseBuilding>();
	        if (preBuilder != null)
	            preBuilder.CheckWorkWaypoints();
	        var others = root.GetComponentsInChildren<BaseBuilding>();
	        foreach (var other in others) {
	            other.CheckWorkWaypoints();
	        }
	    }
	}
	
	/// <summary>
	/// A depth-first walk that only sets layers, with no rescan or waypoint checks.
	/// </summary>
	private static void  DoChangeLayer(Transform root, int layer) {
        if (root == null || root.transform == null)
            return;

	    root.gameObject.layer = layer;

	    foreach (Transform child in root) {
	        ChangeLayerRecursive.DoChangeLayer(child, layer);
	    }
	}
}
