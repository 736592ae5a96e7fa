// Stand-in for the Unity engine: random numbers, seeded the same way at every start.
namespace UnityEngine
{
	public static class Random
	{
		internal const int Seed = 12345;

		static System.Random s_Random = new System.Random(Seed);

		internal static void Reset() { s_Random = new System.Random(Seed); }

		// The maximum is excluded.
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return s_Random.Next(min, max);
		}

		// Both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static float value
		{
			get { return (float)(s_Random.Next(0, 16777217) / 16777216.0); }
		}
	}
}
