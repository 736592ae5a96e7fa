// Stand-in for the A* pathfinding library: GraphUpdateObject, the region a graph update redoes.
using UnityEngine;

namespace Pathfinding
{
	public class GraphUpdateObject
	{
		public Bounds bounds;

		public GraphUpdateObject(Bounds b)
		{
			bounds = b;
		}
	}
}
