// Stands in for Unity's engine: UnityEngine.Time (a simulated clock: 30 frames per second).
namespace UnityEngine
{
	public static class Time
	{
		internal const float k_FrameTime = 1f / 30f;
		static float s_TimeScale = 1f;

		public static float deltaTime { get { return k_FrameTime * s_TimeScale; } }
		public static float unscaledDeltaTime { get { return k_FrameTime; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get { return 0.02f; } set { } }
		/// <summary>Scaled seconds since Boot, advanced at the start of each frame.</summary>
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
		/// <summary>Simulated too, so runs are repeatable.</summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static float s_LevelLoadTime;

		internal static void _Reset()
		{
			time = 0f;
			unscaledTime = 0f;
			frameCount = 0;
			s_TimeScale = 1f;
			s_LevelLoadTime = 0f;
		}

		internal static void _Advance()
		{
			frameCount++;
			time += deltaTime;
			unscaledTime += k_FrameTime;
		}
	}
}
