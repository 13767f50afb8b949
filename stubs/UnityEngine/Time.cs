// Stand-in for the Unity engine: Time, advanced only by EngineLoop.Frame (simulated time).
namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        static float s_LevelLoadTime;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            deltaTime = dt * s_TimeScale;
            time += deltaTime;
            // the last fixed step at or before time
            while (fixedTime + fixedDeltaTime <= time + 1e-6f) fixedTime += fixedDeltaTime;
        }

        internal static void LevelLoaded() { s_LevelLoadTime = time; }

        internal static void ResetState()
        {
            s_TimeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = fixedTime = realtimeSinceStartup = 0f;
            s_LevelLoadTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
