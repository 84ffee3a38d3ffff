// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
namespace UnityEngine
{
    // Advanced by Engine.Frame.
    public static class Time
    {
        internal static double now;
        internal static double fixedNow;
        internal static bool inFixedStep;
        static float frameDelta;

        // Game (scaled) time; inside FixedUpdate, the time of the fixed step.
        public static float time { get { return (float)current; } }

        internal static double current { get { return inFixedStep ? fixedNow : now; } }

        // Equal to fixedDeltaTime inside FixedUpdate; the frame's scaled time elsewhere.
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; private set; }

        internal static void BeginFrame(float unscaled)
        {
            frameCount++;
            frameDelta = unscaled * timeScale;
            now += frameDelta;
        }

        internal static void Reset()
        {
            now = 0;
            fixedNow = 0;
            inFixedStep = false;
            frameDelta = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
