// Stand-in for the Unity engine: UnityEngine.Random, a seedable xorshift128 generator like Unity's.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static uint s0, s1, s2, s3;
		static int m_Seed;

		// Unity seeds from the clock at start-up; a set seed makes the sequence repeat.
		static Random() { InitState(Environment.TickCount); }

		public static void InitState(int seed)
		{
			m_Seed = seed;
			s0 = (uint)seed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
		}

		public static int seed { get => m_Seed; set => InitState(value); }

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// 0..1 inclusive
		public static float value => (Next() & 0x007FFFFFu) * (1f / 8388607f);

		// min inclusive, max inclusive
		public static float Range(float min, float max)
		{
			float t = value;
			return min + (max - min) * t;
		}

		// min inclusive, max exclusive (when max < min: max exclusive, min inclusive)
		public static int Range(int min, int max)
		{
			if (min < max) return (int)(min + Next() % (uint)((long)max - min));
			if (min > max) return (int)(min - Next() % (uint)((long)min - max));
			return min;
		}
	}
}
