// Stand-in for the Unity engine: game time, advanced by the host in fixed frames (no wall clock).
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameStep = 1f / 30f;
		internal const float FixedStep = 0.02f;

		internal static double s_Time;
		internal static double s_FixedTime;
		internal static float s_DeltaTime;
		internal static int s_FrameCount;
		internal static bool s_InFixedStep;

		// Inside FixedUpdate this is the fixed step, as in Unity.
		public static float deltaTime { get { return s_InFixedStep ? FixedStep : s_DeltaTime; } }

		public static float fixedDeltaTime { get { return FixedStep; } }

		public static float timeScale { get; set; } = 1f;

		public static float time { get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); } }

		public static int frameCount { get { return s_FrameCount; } }

		internal static void Reset()
		{
			s_Time = 0.0;
			s_FixedTime = 0.0;
			s_DeltaTime = 0f;
			timeScale = 1f;
			s_FrameCount = 0;
			s_InFixedStep = false;
		}
	}
}
