// Stand-in for the Unity engine: UnityEngine.Random (seedable xorshift128 generator).
using System;

namespace UnityEngine
{
	public static partial class Random
	{
		public partial struct State { internal uint s0, s1, s2, s3; }
		static State st = Seeded(Environment.TickCount);
		static readonly object gate = new object();

		static State Seeded(int seed)
		{
			State s;
			s.s0 = (uint)seed;
			s.s1 = s.s0 * 1812433253u + 1u;
			s.s2 = s.s1 * 1812433253u + 1u;
			s.s3 = s.s2 * 1812433253u + 1u;
			return s;
		}
		static uint Next()
		{
			lock (gate)
			{
				uint t = st.s0 ^ (st.s0 << 11);
				st.s0 = st.s1; st.s1 = st.s2; st.s2 = st.s3;
				st.s3 = st.s3 ^ (st.s3 >> 19) ^ t ^ (t >> 8);
				return st.s3;
			}
		}

		public static void InitState(int seed) { lock (gate) st = Seeded(seed); }
		[Obsolete] public static int seed { get { return (int)st.s0; } set { InitState(value); } }
		public static State state { get { return st; } set { st = value; } }

		public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (max > min) return min + (int)(Next() % (uint)((long)max - min));
			return min - (int)(Next() % (uint)((long)min - max));
		}
		public static Vector2 insideUnitCircle { get { float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); } }
		public static Vector3 onUnitSphere { get { float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z); return new Vector3(Mathf.Cos(a) * r, Mathf.Sin(a) * r, z); } }
		public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
		public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
		public static Color ColorHSV() { return Color.HSVToRGB(value, value, value); }
	}
}
