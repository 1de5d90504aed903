// Stand-in for Unity's Time: virtual time. Every frame adds 1/30 s of real time; deltaTime is that times
// timeScale; fixed steps follow the scaled time.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, realtimeSinceStartup here advances only per frame rather than by wall clock,
    /// and smoothDeltaTime just copies deltaTime.
    /// </summary>
    public static class Time
    {
        public const float FrameSeconds = 1f / 30f;
        static float fixedTimeValue;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Reset()
        {
            time = deltaTime = smoothDeltaTime = realtimeSinceStartup = fixedTimeValue = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        internal static void BeginFrame()
        {
            frameCount++;
            realtimeSinceStartup += FrameSeconds;
            deltaTime = FrameSeconds * timeScale;
            smoothDeltaTime = deltaTime;
            time += deltaTime;
        }

        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0f || fixedTimeValue + fixedDeltaTime > time) return false;
            fixedTimeValue += fixedDeltaTime;
            return true;
        }
    }
}
