// Stand-in for the Unity engine: Texture, Texture2D, RenderTexture (no pixels, only name and size).
namespace UnityEngine
{
	public class Texture : Object
	{
		int m_Width;
		int m_Height;

		public Texture()
		{
		}

		public int width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}

		public int height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}
}
