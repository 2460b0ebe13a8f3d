// Stand-in for Unity's UnityEngine.Time (the engine cannot be had here): set by PlayerLoop.Step each frame.
namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value; }
        }
    }
}
