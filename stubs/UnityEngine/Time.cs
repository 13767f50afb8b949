// Stand-in for the Unity engine: Time, advanced only by EngineLoop.Frame (simulated time).
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // There is no timeScale here, so deltaTime always equals the unscaled step; Unity
            // multiplies it by Time.timeScale.
            deltaTime = dt;
            time += deltaTime;
            // the last fixed step at or before time
            while (fixedTime + fixedDeltaTime <= time + 1e-6f) fixedTime += fixedDeltaTime;
        }

        internal static void ResetState()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = fixedTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
