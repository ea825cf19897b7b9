// Stand-in for the Unity engine: Random (xorshift128, deterministic for a given seed).
namespace UnityEngine
{
    public static partial class Random
    {
        static uint s0, s1, s2, s3;
        static int m_Seed;

        static Random() { InitState(System.Environment.TickCount); }

        public static int seed { get { return m_Seed; } set { InitState(value); } }

        public static void InitState(int seed)
        {
            m_Seed = seed;
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (max > min) return min + (int)(Next() % (uint)((long)max - min));
            return max + 1 + (int)(Next() % (uint)((long)min - max));
        }

        public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)System.Math.Pow(value, 1.0 / 3.0); } }
        public static Vector2 insideUnitCircle
        {
            get { float a = value * 2f * Mathf.PI, r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = value * 2f * Mathf.PI, r = Mathf.Sqrt(1f - z * z);
                return new Vector3(Mathf.Cos(a) * r, Mathf.Sin(a) * r, z);
            }
        }
    }
}
