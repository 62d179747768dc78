// Stands in for Unity's engine: UnityEngine.Time (a simulated clock: 30 frames per second).
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return 1f / 30f; } }
		/// <summary>Seconds since Boot, advanced at the start of each frame.</summary>
		public static float time { get; private set; }
		public static int frameCount { get; private set; }

		internal static void _Reset()
		{
			time = 0f;
			frameCount = 0;
		}

		internal static void _Advance()
		{
			frameCount++;
			time += deltaTime;
		}
	}
}
