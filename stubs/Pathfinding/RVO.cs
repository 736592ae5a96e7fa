// Stand-in for the A* pathfinding library: the local-avoidance namespace, named by a using directive only.
namespace Pathfinding.RVO
{
	// A namespace is seen from another assembly only through a type declared in it.
	internal static class NamespaceMarker
	{
	}
}
