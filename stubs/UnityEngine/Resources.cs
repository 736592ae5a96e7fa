// Stand-in for the Unity engine: resource loading (no art ships, so nothing is found).
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return null; }
	}
}
