// Stand-in for UnityEngine.Random (Unity engine, not rebuilt): a seeded xorshift128 generator, as Unity's.
// Range(int, int) excludes max; Range(float, float) and value include both ends.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static uint s0;
		private static uint s1;
		private static uint s2;
		private static uint s3;
		private static int currentSeed;

		static Random()
		{
			InitState(Environment.TickCount);
		}

		public static int seed
		{
			get { return currentSeed; }
			set { InitState(value); }
		}

		public static void InitState(int seed)
		{
			currentSeed = seed;
			s0 = (uint)seed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
		}

		private static uint NextUInt()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		public static float value
		{
			get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			if (min < max)
			{
				return (int)(min + (long)(NextUInt() % (uint)((long)max - min)));
			}
			if (min > max)
			{
				return (int)(min - (long)(NextUInt() % (uint)((long)min - max)));
			}
			return min;
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
					{
						return v;
					}
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = insideUnitSphere;
					float sqr = v.sqrMagnitude;
					if (sqr > 1E-06f)
					{
						return v / (float)Math.Sqrt(sqr);
					}
				}
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
					{
						return v;
					}
				}
			}
		}

		// Uniform over all rotations (Shoemake's method).
		public static Quaternion rotation
		{
			get
			{
				float u1 = value;
				float u2 = value * 2f * Mathf.PI;
				float u3 = value * 2f * Mathf.PI;
				float a = (float)Math.Sqrt(1f - u1);
				float b = (float)Math.Sqrt(u1);
				return new Quaternion(a * (float)Math.Sin(u2), a * (float)Math.Cos(u2), b * (float)Math.Sin(u3), b * (float)Math.Cos(u3));
			}
		}

		public static Quaternion rotationUniform
		{
			get { return rotation; }
		}
	}
}
