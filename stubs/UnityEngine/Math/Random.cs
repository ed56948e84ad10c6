// Stand-in for UnityEngine's Random (engine not available here): Range as in Unity, int max exclusive, float max inclusive.

namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random s_kRandom = new System.Random();

		// Whole number from min up to but not including max (max < min counts down; equal gives min).
		public static int Range(int min, int max)
		{
			if (min == max)
			{
				return min;
			}
			if (min < max)
			{
				return (int)(min + (long)(s_kRandom.NextDouble() * ((long)max - min)));
			}
			return (int)(min - (long)(s_kRandom.NextDouble() * ((long)min - max)));
		}

		// Float between min and max, both ends included.
		public static float Range(float min, float max)
		{
			float f = (float)s_kRandom.Next(0, 0x1000001) / 0x1000000;
			return min + (max - min) * f;
		}
	}
}
