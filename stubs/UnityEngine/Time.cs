// Stand-in for the Unity engine (UnityEngine): Time (fixed 1/60 s frames, scaled by timeScale).
namespace UnityEngine
{
    /// <summary>
    /// Frames last exactly 1/60 s, whatever real time passes, and assigning fixedDeltaTime does
    /// nothing, unlike Unity.
    /// </summary>
    public static class Time
    {
        const double Step = 1.0 / 60.0;
        internal static double timeD, unscaledD;
        static float scale = 1f;
        static int frames;

        public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
        public static float deltaTime { get { return (float)(Step * scale); } }
        public static float unscaledDeltaTime { get { return (float)Step; } }
        public static float fixedDeltaTime { get { return (float)Step; } set { } }
        public static float time { get { return (float)timeD; } }
        public static int frameCount { get { return frames; } }

        internal static void Advance() { frames++; unscaledD += Step; timeD += Step * scale; }
        internal static void Reset() { timeD = unscaledD = 0; frames = 0; scale = 1f; }
    }
}
