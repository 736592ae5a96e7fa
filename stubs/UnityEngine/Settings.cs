// Stand-in for the Unity engine: QualitySettings and RenderSettings (plain data).
namespace UnityEngine
{
	public static class QualitySettings
	{
		/// <summary>
		/// Fixed here; Unity reads them from project quality settings.
		/// </summary>
		static readonly string[] s_Names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int s_Level = 3;

		public static string[] names
		{
			get { return (string[])s_Names.Clone(); }
		}

		public static int GetQualityLevel()
		{
			return s_Level;
		}

		public static void SetQualityLevel(int index)
		{
			s_Level = index;
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
	}
}
