// Stand-in for UnityEngine's Mathf (no engine here): float math helpers with Unity's documented semantics.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Float wrappers over System.Math plus Unity's clamp, lerp and angle helpers; Sin, Exp, Sign,
    /// Max(float), Rad2Deg, Infinity, Epsilon, Floor and Repeat are internal or private here,
    /// though public in Unity, so scripts can call only the public members.
    /// </summary>
    public static class Mathf
    {
        public const float PI = 3.14159274f;
        internal const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = PI / 180f;
        internal const float Rad2Deg = 180f / PI;
        internal static readonly float Epsilon = float.Epsilon;

        internal static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Tan(float f) { return (float)Math.Tan(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        internal static float Exp(float power) { return (float)Math.Exp(power); }
        internal static float Sign(float f) { return f >= 0f ? 1f : -1f; }

        public static float Min(float a, float b) { return a < b ? a : b; }
        internal static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }

        // Rounding: halves go to the even number, as Unity (System.Math.Round) does.
        public static float Round(float f) { return (float)Math.Round(f); }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        private static float Floor(float f) { return (float)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                value = min;
            }
            else if (value > max)
            {
                value = max;
            }
            return value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                value = min;
            }
            else if (value > max)
            {
                value = max;
            }
            return value;
        }

        internal static float Clamp01(float value)
        {
            if (value < 0f)
            {
                return 0f;
            }
            if (value > 1f)
            {
                return 1f;
            }
            return value;
        }

        // t is clamped to [0, 1].
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static float LerpAngle(float a, float b, float t)
        {
            float delta = Repeat(b - a, 360f);
            if (delta > 180f)
            {
                delta -= 360f;
            }
            return a + delta * Clamp01(t);
        }

        // True when the two values differ by less than a small tolerance relative to their size.
        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
        }

        private static float Repeat(float t, float length)
        {
            return Clamp(t - Floor(t / length) * length, 0f, length);
        }
    }
}
