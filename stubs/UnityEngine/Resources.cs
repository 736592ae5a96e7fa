// Stand-in for the Unity engine: resource loading (no art ships: a path gives a blank texture named by it).
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			Texture2D texture = new Texture2D(64, 64);
			texture.name = path;
			return texture;
		}
	}
}
