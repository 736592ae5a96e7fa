// Stand-in for the A* pathfinding library: NavGraph, the base of the graphs AstarPath holds.
using UnityEngine;

namespace Pathfinding
{
	public abstract class NavGraph
	{
		internal abstract void Scan();

		// The nearest node the constraint accepts, or null.
		internal abstract Node GetNearest(Vector3 position, NNConstraint constraint);
	}
}
