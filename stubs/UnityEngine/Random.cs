// Stand-in for UnityEngine's Random (no engine here): a seedable xorshift128 generator; the same seed gives the same numbers.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static uint s0;
        private static uint s1;
        private static uint s2;
        private static uint s3;

        static Random()
        {
            InitState(Environment.TickCount);
        }

        // Starts the sequence anew from the given seed.
        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        // A random number in [0, 1], both ends included.
        private static float value
        {
            get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
        }

        // A random float in [min, max], both ends included.
        public static float Range(float min, float max)
        {
            float t = value;
            return min + (max - min) * t;
        }

        // A random int in [min, max): max is excluded; min when they are equal. With max < min the result is in (max, min].
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (min < max)
            {
                return (int)(min + (long)(NextUInt() % (ulong)((long)max - min)));
            }
            return (int)(min - (long)(NextUInt() % (ulong)((long)min - max)));
        }

        // A random point on the surface of a sphere of radius 1.
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = Range(0f, 2f * Mathf.PI);
                float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
            }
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
    }
}
