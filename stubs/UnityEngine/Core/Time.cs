// Stand-in for the engine's Time: a fixed frame of 1/60 s scaled by timeScale, advanced by EngineHost.Step.
namespace UnityEngine
{
    /// <summary>
    /// Holds a clock whose frames each last exactly 1/60 s times timeScale, unlike Unity, which
    /// measures real frame time; fixedDeltaTime here has no setter.
    /// </summary>
    public static class Time
    {
        internal static double s_time;
        internal static bool s_inFixedStep;
        internal static int s_frameCount;
        private static float s_timeScale = 1f;

        public static float deltaTime => s_inFixedStep ? fixedDeltaTime : EngineHost.FrameDelta * s_timeScale;
        public static float fixedDeltaTime => EngineHost.FrameDelta;
        public static float time => (float)s_time;

        public static float timeScale
        {
            get => s_timeScale;
            set => s_timeScale = value;
        }

        internal static void ResetClock()
        {
            s_time = 0;
            s_inFixedStep = false;
            s_frameCount = 0;
            s_timeScale = 1f;
        }
    }
}
