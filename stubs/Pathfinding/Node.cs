// Stand-in for the A* pathfinding library: Node, one cell of a grid graph.
namespace Pathfinding
{
	public class Node
	{
		public Int3 position;

		public bool walkable { get; set; }

		// Connected walkable region, numbered from 1 by the flood fill after each scan or update; 0 when unwalkable.
		public int area { get; set; }

		// Tag index (0-31) tested by NNConstraint.tags; a scan resets it to 0.
		public int tags { get; set; }

		internal GridGraph graph;
		internal int index;
	}
}
