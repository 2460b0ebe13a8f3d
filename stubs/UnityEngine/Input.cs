// Stand-in for Unity's UnityEngine.Input (the engine cannot be had here): the mouse/finger state, fed by the
// start through the stand-in-only Press, Move and Release. Down holds during the first frame after Press,
// Up during the first frame after Release.
namespace UnityEngine
{
    public static class Input
    {
        private static bool _held;
        private static int _downFrame = -1;
        private static int _upFrame = -1;
        private static Vector3 _position;

        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition
        {
            get { return _position; }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && (_held || _downFrame == Time.frameCount);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _downFrame == Time.frameCount;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && _upFrame == Time.frameCount;
        }

        // Stand-in only: the finger goes down at a screen point (pixels) before the next frame.
        public static void Press(Vector3 screenPosition)
        {
            _position = screenPosition;
            _held = true;
            _downFrame = Time.frameCount + 1;
        }

        // Stand-in only: the held finger moves to a screen point.
        public static void Move(Vector3 screenPosition)
        {
            _position = screenPosition;
        }

        // Stand-in only: the finger is lifted before the next frame.
        public static void Release()
        {
            _held = false;
            _upFrame = Time.frameCount + 1;
        }
    }
}
