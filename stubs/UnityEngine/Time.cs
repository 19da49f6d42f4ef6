// Stand-in for the Unity engine: Time, advanced by EngineHost.Tick once a frame (simulated clock).
namespace UnityEngine
{
    public sealed partial class Time
    {
        /// <summary>
        /// A simulated clock that moves only when Advance is called; unlike Unity, maximumDeltaTime
        /// never caps deltaTime, smoothDeltaTime is not smoothed, and fixedTime equals time.
        /// </summary>
        static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static float fixedDeltaTime { get; set; }
        public static float maximumDeltaTime { get; set; }
        public static int frameCount { get; private set; }

        static Time()
        {
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 0.3333333f;
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }

        public static float fixedTime
        {
            get { return time; }
        }

        internal static void Advance(float realSeconds)
        {
            if (realSeconds < 0f)
            {
                realSeconds = 0f;
            }
            unscaledDeltaTime = realSeconds;
            unscaledTime += realSeconds;
            realtimeSinceStartup += realSeconds;
            deltaTime = realSeconds * s_TimeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            s_TimeScale = 1f;
            deltaTime = 0f;
            time = 0f;
            unscaledDeltaTime = 0f;
            unscaledTime = 0f;
            realtimeSinceStartup = 0f;
            timeSinceLevelLoad = 0f;
            frameCount = 0;
        }
    }
}
