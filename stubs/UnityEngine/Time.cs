// Stand-in of the Unity engine for running the game's scripts outside the engine: Time, advanced by EngineLoop.Step.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        internal static float s_Time, s_UnscaledTime, s_DeltaTime, s_UnscaledDeltaTime, s_FixedTime, s_LevelLoadTime;
        internal static bool s_InFixedUpdate;
        private static int s_FrameCount;

        // One frame: 1/targetFrameRate seconds (1/30 s when no rate is set).
        internal static void Advance()
        {
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
            s_UnscaledDeltaTime = 1f / rate;
            s_DeltaTime = Mathf.Min(s_UnscaledDeltaTime, maximumDeltaTime) * timeScale;
            s_UnscaledTime += s_UnscaledDeltaTime;
            s_Time += s_DeltaTime;
            s_FrameCount++;
        }

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_DeltaTime = s_UnscaledDeltaTime = s_FixedTime = s_LevelLoadTime = 0f;
            s_FrameCount = 0;
            s_InFixedUpdate = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        public static float time { get { return s_InFixedUpdate ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return s_InFixedUpdate ? fixedDeltaTime : s_DeltaTime; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float smoothDeltaTime { get { return s_DeltaTime; } }
        public static float fixedTime { get { return s_FixedTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return s_FrameCount; } }
        public static int renderedFrameCount { get { return s_FrameCount; } }
        public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
        // The frames' own clock (1/30 s per frame, not scaled), so a run does not depend on how fast
        // the host steps; the wall clock when EngineLoop.RealtimeIsWallClock is set.
        public static float realtimeSinceStartup { get { return EngineLoop.RealtimeIsWallClock ? (float)s_Clock.Elapsed.TotalSeconds : s_UnscaledTime; } }
        public static int captureFramerate { get; set; }
    }
}
