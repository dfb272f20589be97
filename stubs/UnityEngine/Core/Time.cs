// Plain stand-in for Unity, written here: Time, advanced by the player loop.
namespace UnityEngine
{
	/// <summary>
	/// Time moves only by the frame lengths passed to BeginFrame; realtimeSinceStartup sums them
	/// rather than reading a wall clock as Unity does.
	/// </summary>
	public static class Time
	{
		internal static float s_Time, s_DeltaTime, s_UnscaledDeltaTime, s_FixedTime, s_Realtime;
		internal static bool s_InFixedUpdate;
		static float s_TimeScale = 1f;
		static int s_FrameCount;

		public static float time { get { return s_InFixedUpdate ? s_FixedTime : s_Time; } }
		public static float deltaTime { get { return s_InFixedUpdate ? fixedDeltaTime : s_DeltaTime; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return s_Realtime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get { return s_FrameCount; } }

		internal static void ResetState()
		{
			s_Time = s_DeltaTime = s_UnscaledDeltaTime = s_FixedTime = s_Realtime = 0f;
			s_InFixedUpdate = false;
			s_TimeScale = 1f;
			s_FrameCount = 0;
			fixedDeltaTime = 0.02f;
		}

		internal static void BeginFrame(float dt)
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = dt;
			s_DeltaTime = dt * s_TimeScale;
			s_Time += s_DeltaTime;
			s_Realtime += dt;
		}
	}
}
