// Stand-in for the Unity engine: the screen (1024x768 unless the host or the game sets it).
namespace UnityEngine
{
	public struct Resolution
	{
		int m_Width;
		int m_Height;
		int m_RefreshRate;

		public int width { get { return m_Width; } set { m_Width = value; } }
		public int height { get { return m_Height; } set { m_Height = value; } }
		public int refreshRate { get { return m_RefreshRate; } set { m_RefreshRate = value; } }
	}

	public static class Screen
	{
		internal const int DefaultWidth = 1024;
		internal const int DefaultHeight = 768;

		static int s_Width = DefaultWidth;
		static int s_Height = DefaultHeight;
		// The display's size: the window's size changes with SetResolution, the display's does not.
		static int s_DisplayWidth = DefaultWidth;
		static int s_DisplayHeight = DefaultHeight;
		static bool s_FullScreen;
		static bool s_ShowCursor = true;

		public static int width { get { return s_Width; } }

		public static int height { get { return s_Height; } }

		public static bool fullScreen
		{
			get { return s_FullScreen; }
			set { s_FullScreen = value; }
		}

		public static bool showCursor
		{
			get { return s_ShowCursor; }
			set { s_ShowCursor = value; }
		}

		public static Resolution currentResolution { get { return Make(s_DisplayWidth, s_DisplayHeight); } }

		// The display's modes: the usual ones up to the display's size, and that one.
		public static Resolution[] resolutions
		{
			get
			{
				int[,] modes = { { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 1024 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };
				System.Collections.Generic.List<Resolution> list = new System.Collections.Generic.List<Resolution>();
				bool current = false;
				for (int i = 0; i < modes.GetLength(0); i++)
				{
					if (modes[i, 0] > s_DisplayWidth || modes[i, 1] > s_DisplayHeight)
					{
						if (modes[i, 0] >= s_DisplayWidth && modes[i, 1] >= s_DisplayHeight && !current)
						{
							list.Add(Make(s_DisplayWidth, s_DisplayHeight));
							current = true;
						}
						continue;
					}
					if (modes[i, 0] == s_DisplayWidth && modes[i, 1] == s_DisplayHeight) current = true;
					list.Add(Make(modes[i, 0], modes[i, 1]));
				}
				if (!current) list.Add(Make(s_DisplayWidth, s_DisplayHeight));
				return list.ToArray();
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
			s_FullScreen = fullscreen;
		}

		static Resolution Make(int w, int h)
		{
			Resolution r = new Resolution();
			r.width = w;
			r.height = h;
			r.refreshRate = 60;
			return r;
		}

		internal static void Set(int w, int h)
		{
			s_Width = s_DisplayWidth = w;
			s_Height = s_DisplayHeight = h;
		}

		internal static void Reset()
		{
			s_Width = s_DisplayWidth = DefaultWidth;
			s_Height = s_DisplayHeight = DefaultHeight;
			s_FullScreen = false;
			s_ShowCursor = true;
		}
	}
}
