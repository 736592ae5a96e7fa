// Stand-in for the Unity engine: the screen (1024x768 unless the game sets it).
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		internal const int DefaultWidth = 1024;
		internal const int DefaultHeight = 768;

		// The window's size changes with SetResolution; the display's stays DefaultWidth x DefaultHeight.
		public static int width { get; private set; } = DefaultWidth;

		public static int height { get; private set; } = DefaultHeight;

		public static bool fullScreen { get; set; }

		public static bool showCursor { get; set; } = true;

		public static Resolution currentResolution { get { return Make(DefaultWidth, DefaultHeight); } }

		// The display's modes: the usual ones up to the display's size, and that one.
		public static Resolution[] resolutions
		{
			get
			{
				// A fixed list capped at the default size; Unity lists the monitor's modes.
				int[,] modes = { { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 1024 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };
				System.Collections.Generic.List<Resolution> list = new System.Collections.Generic.List<Resolution>();
				bool current = false;
				for (int i = 0; i < modes.GetLength(0); i++)
				{
					if (modes[i, 0] > DefaultWidth || modes[i, 1] > DefaultHeight)
					{
						if (modes[i, 0] >= DefaultWidth && modes[i, 1] >= DefaultHeight && !current)
						{
							list.Add(Make(DefaultWidth, DefaultHeight));
							current = true;
						}
						continue;
					}
					if (modes[i, 0] == DefaultWidth && modes[i, 1] == DefaultHeight) current = true;
					list.Add(Make(modes[i, 0], modes[i, 1]));
				}
				if (!current) list.Add(Make(DefaultWidth, DefaultHeight));
				return list.ToArray();
			}
		}

		/// <summary>
		/// Takes effect at once; Unity switches only when the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		static Resolution Make(int w, int h)
		{
			Resolution r = new Resolution();
			r.width = w;
			r.height = h;
			// Always 60 here.
			r.refreshRate = 60;
			return r;
		}

		internal static void Reset()
		{
			width = DefaultWidth;
			height = DefaultHeight;
			fullScreen = false;
			showCursor = true;
		}
	}
}
