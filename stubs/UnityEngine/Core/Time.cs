// Stand-in for Unity's Time: simulated frames of 1/50 s of unscaled time, so runs are repeatable.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeNow, fixedTimeNow, realNow;
        internal static float frameDelta, unscaledDelta;
        internal static bool inFixedStep;
        static float scale = 1f;
        static float fixedDelta = 0.02f;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDelta : frameDelta; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledDelta; }
        }

        public static float time
        {
            get { return (float)(inFixedStep ? fixedTimeNow : timeNow); }
        }

        public static float fixedTime
        {
            get { return (float)fixedTimeNow; }
        }

        public static float realtimeSinceStartup
        {
            // Reads a stored value rather than a clock, so, unlike Unity, it stands still between
            // simulated frames.
            get { return (float)realNow; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Mathf.Clamp(value, 0f, 100f); }
        }

        public static float fixedDeltaTime
        {
            get { return fixedDelta; }
            set { fixedDelta = Mathf.Max(0.0001f, value); }
        }

        public static float maximumDeltaTime = 1f / 3f;

        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeNow = fixedTimeNow = realNow = 0;
            frameDelta = unscaledDelta = 0;
            inFixedStep = false;
            scale = 1f;
            fixedDelta = 0.02f;
            maximumDeltaTime = 1f / 3f;
            frameCount = 0;
        }
    }
}
