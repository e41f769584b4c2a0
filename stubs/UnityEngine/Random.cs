// Stand-in for UnityEngine.Random, backed by System.Random so that a seed makes a run repeatable.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		/// <summary>A float in [min, max] (max inclusive).</summary>
		public static float Range(float min, float max) => min + (max - min) * value;

		/// <summary>An int in [min, max) (max exclusive); min when max &lt;= min.</summary>
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = rng.NextDouble() * 2.0 * System.Math.PI, radius = System.Math.Sqrt(rng.NextDouble());
				return new Vector2((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)));
			}
		}

		/// <summary>A uniformly random rotation.</summary>
		public static Quaternion rotation
		{
			get
			{
				double u1 = rng.NextDouble(), u2 = rng.NextDouble() * 2.0 * System.Math.PI, u3 = rng.NextDouble() * 2.0 * System.Math.PI;
				double a = System.Math.Sqrt(1.0 - u1), b = System.Math.Sqrt(u1);
				return new Quaternion((float)(a * System.Math.Sin(u2)), (float)(a * System.Math.Cos(u2)), (float)(b * System.Math.Sin(u3)), (float)(b * System.Math.Cos(u3)));
			}
		}

		/// <summary>A float in [0, 1] (1 inclusive).</summary>
		public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
	}
}
