// Plain stand-in for Unity, written here: Random, deterministic (reseeded by PlayerLoop.Reset).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random(0);

		public static void InitState(int seed) { s_Random = new System.Random(seed); }

		// Both ends included.
		public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }

		// max excluded (min when max <= min).
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
	}
}
