// Stands in for the Unity engine's Time: the frame loop (Engine) advances it by a fixed step each
// frame; scaled time follows timeScale, unscaled time always runs.
namespace UnityEngine
{
    public static class Time
    {
        internal static double scaled;
        internal static double unscaled;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }

        public static float time
        {
            get { return (float)scaled; }
        }

        public static float deltaTime
        {
            get { return Engine.frameStep * timeScale; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaled; }
        }

        public static float unscaledDeltaTime
        {
            get { return Engine.frameStep; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)unscaled; }
        }

        internal static void Advance()
        {
            unscaled += Engine.frameStep;
            scaled += Engine.frameStep * timeScale;
        }
    }
}
