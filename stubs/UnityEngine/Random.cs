// Stands in for UnityEngine.Random: the engine's seeded random numbers, wrapping System.Random.
namespace UnityEngine
{
	/// <summary>Engine random numbers. Player.Boot seeds them through InitState.</summary>
	public static class Random
	{
		private static System.Random s_random = new System.Random();

		/// <summary>Restarts the sequence from the given seed.</summary>
		public static void InitState(int seed)
		{
			s_random = new System.Random(seed);
		}

		/// <summary>A float in [min, max] (both ends included).</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(s_random.Next(0, 16777217) / 16777216.0);
		}

		/// <summary>An int in [min, max) (max excluded); min when max &lt;= min.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return s_random.Next(min, max);
		}
	}
}
