// Stand-in for small UnityEngine settings classes and enums (no engine here): Screen, SleepTimeout, QualitySettings, RenderSettings, CursorMode, SendMessageOptions, UnityException; values are only held.
using System;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public enum CursorMode
    {
        Auto = 0
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        internal const int SystemSetting = -2;
    }

    public sealed class Screen
    {
        internal static int s_SleepTimeout = SleepTimeout.SystemSetting;

        public static int sleepTimeout
        {
            get { return s_SleepTimeout; }
            set { s_SleepTimeout = value; }
        }
    }

    public sealed class QualitySettings
    {
        internal static int s_Level;

        public static int GetQualityLevel()
        {
            return s_Level;
        }

        /// <summary>
        /// Only stores the index: applyExpensiveChanges is ignored and no quality settings change,
        /// unlike Unity, which switches to that level's settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            s_Level = index;
        }
    }

    public sealed class RenderSettings
    {
        internal static float s_AmbientIntensity = 1f;

        public static float ambientIntensity
        {
            get { return s_AmbientIntensity; }
            set { s_AmbientIntensity = value; }
        }
    }

    internal class UnityException : Exception
    {
        internal UnityException(string message)
            : base(message)
        {
        }
    }
}
