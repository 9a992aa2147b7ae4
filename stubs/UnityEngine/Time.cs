// Stand-in for UnityEngine.Time (no engine here): simulated clocks that EngineHost.Step advances by EngineHost.FrameTime each frame.
using System;

namespace UnityEngine
{
    public class Time
    {
        // Kept in double so long runs do not drift; the API hands out floats as Unity does.
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_FixedTime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_TimeScale = 1f;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        internal static void ResetClocks()
        {
            s_Time = 0;
            s_UnscaledTime = 0;
            s_FixedTime = 0;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }

        // Inside FixedUpdate, time and deltaTime are the fixed step's, as in Unity.
        public static float time
        {
            get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); }
        }

        public static float deltaTime
        {
            get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; }
        }

        internal static float unscaledTime
        {
            get { return (float)s_UnscaledTime; }
        }

        internal static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)s_UnscaledTime; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = Math.Max(value, 0.0001f); }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                if (value < 0f || float.IsNaN(value))
                {
                    Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
                    return;
                }
                s_TimeScale = value;
            }
        }

        internal static int frameCount
        {
            get { return s_FrameCount; }
        }
    }
}
