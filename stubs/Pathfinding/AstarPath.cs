// Stand-in for the A* pathfinding library: AstarPath, the scene's pathfinder holding the graphs.
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	public delegate void ScanCompleteEventHandler();

	public static AstarPath active;

	public NavGraph[] graphs = new NavGraph[0];

	public event ScanCompleteEventHandler ScanCompleteEvent;

	void Awake()
	{
		active = this;
		ScanWithGUI();
	}

	// Rebuilds every graph from the colliders, then tells the listeners (no progress display to show).
	public void ScanWithGUI()
	{
		foreach (NavGraph graph in graphs)
			graph.Scan();
		if (ScanCompleteEvent != null)
			ScanCompleteEvent();
	}

	public NNInfo GetNearest(Vector3 position)
	{
		return GetNearest(position, NNConstraint.None);
	}

	// The nearest node the constraint accepts; when none does, the nearest node of all.
	public NNInfo GetNearest(Vector3 position, NNConstraint constraint)
	{
		Node node = NearestSuitable(position, constraint);
		if (node == null)
			node = NearestSuitable(position, NNConstraint.None);
		return new NNInfo(node);
	}

	internal Node NearestSuitable(Vector3 position, NNConstraint constraint)
	{
		Node best = null;
		float bestDist = float.PositiveInfinity;
		foreach (NavGraph graph in graphs)
		{
			Node node = graph.GetNearest(position, constraint);
			if (node == null)
				continue;
			Vector3 p = node.position;
			float dx = p.x - position.x;
			float dz = p.z - position.z;
			float dist = dx * dx + dz * dz;
			if (dist < bestDist)
			{
				bestDist = dist;
				best = node;
			}
		}
		return best;
	}
}
