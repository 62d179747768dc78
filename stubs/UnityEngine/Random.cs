// Stands in for UnityEngine.Random: the engine's seeded random numbers, wrapping System.Random.
using System;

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

		/// <summary>Obsolete form of InitState, kept as Unity 5 has it.</summary>
		public static int seed
		{
			set { InitState(value); }
		}

		/// <summary>A float in [0, 1] (both ends included).</summary>
		public static float value
		{
			get { return (float)(s_random.Next(0, 16777217) / 16777216.0); }
		}

		/// <summary>A float in [min, max] (both ends included).</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>An int in [min, max) (max excluded); min when max &lt;= min.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return s_random.Next(min, max);
		}

		/// <summary>A point inside the unit circle.</summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_random.NextDouble() * Math.PI * 2.0;
				double r = Math.Sqrt(s_random.NextDouble());
				return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
			}
		}
	}
}
