// Stand-in for Unity (not the real engine): Time, advanced only by EngineLoop.Step.
namespace UnityEngine
{
    public static class Time
    {
        static float scaledDelta, unscaledDelta;
        internal static bool inFixedStep;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime * timeScale : scaledDelta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            timeScale = 1f;
            time = unscaledTime = 0f;
            scaledDelta = unscaledDelta = 0f;
            frameCount = 0;
        }

        internal static void Advance(float dt)
        {
            unscaledDelta = dt;
            scaledDelta = dt * timeScale;
            time += scaledDelta;
            unscaledTime += dt;
            frameCount++;
        }
    }
}
