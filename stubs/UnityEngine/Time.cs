// Stand-in for the Unity engine: Time, following the player's fixed frame step.
namespace UnityEngine
{
    /// <summary>
    /// Moves only by the frame passed to Advance; unlike Unity, realtimeSinceStartup counts these
    /// steps instead of wall-clock time.
    /// </summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        internal static float fixedAccumulator;

        internal static void ResetClock()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = fixedAccumulator = 0f;
            frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
        }

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            unscaledTime += frame;
            realtimeSinceStartup += frame;
            deltaTime = frame * timeScale;
            time += deltaTime;
            fixedAccumulator += deltaTime;
        }
    }
}
