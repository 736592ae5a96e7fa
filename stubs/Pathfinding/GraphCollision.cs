// Stand-in for the A* pathfinding library: GraphCollision, how a grid graph tests nodes against colliders.
namespace Pathfinding
{
	public class GraphCollision
	{
		// In nodes: a node is blocked when an obstacle comes within diameter * nodeSize / 2 of its centre.
		public float diameter = 1f;

		// Layers whose colliders block nodes (buildings, layer 9).
		public int mask = 1 << 9;
	}
}
