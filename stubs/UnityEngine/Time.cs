// Stand-in for the Unity engine: game time, advanced by the host in fixed frames (no wall clock).
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameStep = 1f / 30f;

		internal static double s_Time;
		internal static double s_FixedTime;
		internal static float s_DeltaTime;
		internal static float s_TimeScale = 1f;
		internal static float s_FixedDeltaTime = 0.02f;
		internal static int s_FrameCount;
		internal static bool s_InFixedStep;

		// Inside FixedUpdate this is the fixed step, as in Unity.
		public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value; }
		}

		public static float time { get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); } }

		public static int frameCount { get { return s_FrameCount; } }

		internal static void Reset()
		{
			s_Time = 0.0;
			s_FixedTime = 0.0;
			s_DeltaTime = 0f;
			s_TimeScale = 1f;
			s_FixedDeltaTime = 0.02f;
			s_FrameCount = 0;
			s_InFixedStep = false;
		}
	}
}
