// Stand-in for UnityEngine's Time: the clock of the frame loop (PlayerLoop). Every frame lasts
// 1/60 s of unscaled time, not the wall clock's, so runs are repeatable. Inside FixedUpdate,
// deltaTime is fixedDeltaTime, as in Unity.
using System;

namespace UnityEngine
{
    public static class Time
    {
        private static float m_TimeScale = 1f;
        private static float m_FixedDeltaTime = 0.02f;

        internal static float m_DeltaTime;
        internal static float m_UnscaledDeltaTime;
        internal static int m_FrameCount;

        /// <summary>Scaled game time, as a double so that long runs do not drift.</summary>
        internal static double timeExact;
        internal static double unscaledExact;

        public static float deltaTime
        {
            get { return m_DeltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return m_UnscaledDeltaTime; }
        }

        public static float fixedDeltaTime
        {
            get { return m_FixedDeltaTime; }
            set { m_FixedDeltaTime = Math.Max(value, 0.0001f); }
        }

        public static float timeScale
        {
            get { return m_TimeScale; }
            set { m_TimeScale = Math.Max(value, 0f); }
        }

        public static float time
        {
            get { return (float)timeExact; }
        }

        public static int frameCount
        {
            get { return m_FrameCount; }
        }

        internal static void Reset()
        {
            m_TimeScale = 1f;
            m_FixedDeltaTime = 0.02f;
            m_DeltaTime = 0f;
            m_UnscaledDeltaTime = 0f;
            m_FrameCount = 0;
            timeExact = 0;
            unscaledExact = 0;
        }
    }
}
