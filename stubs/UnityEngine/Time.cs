// Stand-in for Unity's Time. The host's frames advance it: Player.Frame(dt) runs a frame with
// deltaTime = dt * timeScale, then adds it to time; real time advances by dt whatever the scale.
namespace UnityEngine
{
    public static class Time
    {
        static float s_deltaTime, s_unscaledDeltaTime;
        internal static bool m_inFixed;

        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float deltaTime { get { return m_inFixed ? fixedDeltaTime : s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            s_unscaledDeltaTime = dt;
            s_deltaTime = dt * timeScale;
        }

        internal static void EndFrame()
        {
            time += s_deltaTime;
            realtimeSinceStartup += s_unscaledDeltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            time = realtimeSinceStartup = 0;
            s_deltaTime = s_unscaledDeltaTime = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
            m_inFixed = false;
        }
    }
}
