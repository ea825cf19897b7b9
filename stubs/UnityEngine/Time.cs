// Stand-in for the Unity engine: Time, driven by Engine.Frame (realtimeSinceStartup from a Stopwatch).
using System.Diagnostics;

namespace UnityEngine
{
    public partial class Time
    {
        /// <summary>
        /// Runs from when Time is initialized, and Reset leaves it running; Unity counts
        /// realtimeSinceStartup from application start.
        /// </summary>
        static readonly Stopwatch s_clock = Stopwatch.StartNew();
        static float s_time, s_unscaledTime, s_deltaTime, s_unscaledDeltaTime, s_smoothDeltaTime, s_levelTime;
        static float s_timeScale = 1f, s_fixedDeltaTime = 0.02f;
        static int s_frameCount;
        internal static bool s_inFixed;

        public static float time { get { return s_time; } }
        public static float unscaledTime { get { return s_unscaledTime; } }
        public static float deltaTime { get { return s_inFixed ? s_fixedDeltaTime : s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        public static float smoothDeltaTime { get { return s_smoothDeltaTime; } }
        public static float timeSinceLevelLoad { get { return s_levelTime; } }
        public static float timeScale { get { return s_timeScale; } set { s_timeScale = value < 0f ? 0f : value; } }
        public static float fixedDeltaTime { get { return s_fixedDeltaTime; } set { s_fixedDeltaTime = value > 0f ? value : 0.02f; } }
        public static int frameCount { get { return s_frameCount; } }
        public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }

        internal static void Advance(float dt)
        {
            s_frameCount++;
            s_unscaledDeltaTime = dt;
            // dt is not capped here, unlike Unity's Time.maximumDeltaTime limit on deltaTime.
            s_deltaTime = dt * s_timeScale;
            s_unscaledTime += dt;
            s_time += s_deltaTime;
            s_levelTime += s_deltaTime;
            s_smoothDeltaTime = s_frameCount == 1 ? s_deltaTime : s_smoothDeltaTime * 0.8f + s_deltaTime * 0.2f;
        }

        internal static void Reset()
        {
            s_time = s_unscaledTime = s_deltaTime = s_unscaledDeltaTime = s_smoothDeltaTime = s_levelTime = 0f;
            s_timeScale = 1f;
            s_fixedDeltaTime = 0.02f;
            s_frameCount = 0;
            s_inFixed = false;
        }
    }
}
