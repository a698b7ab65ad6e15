// Stand-in for Unity's Input: one finger (and the mouse that follows it) fed by the console player's touch/release commands.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, A = 97 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        // The finger this frame (valid while down), and what the commands asked for the next frame.
        internal static bool down, beginPending, releasePending;
        internal static Touch finger;
        internal static Vector2 target, beginAt;
        static Vector3 mouse;

        public static bool multiTouchEnabled = true;

        public static int touchCount { get { return down ? 1 : 0; } }
        public static Touch[] touches { get { return down ? new[] { finger } : new Touch[0]; } }

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButton(int button) { return button == 0 && down && finger.phase != TouchPhase.Ended; }

        public static float GetAxis(string axisName) { return 0; }
        public static bool GetKeyDown(KeyCode key) { return false; }

        // At each frame start: Began on the frame after `touch`, then Moved/Stationary, Ended on the
        // frame after `release`, and no finger the frame after that.
        internal static void Advance()
        {
            if (down && finger.phase == TouchPhase.Ended) down = false;
            if (!down)
            {
                if (!beginPending) return;
                beginPending = false;
                down = true;
                target = beginAt;
                finger = new Touch { fingerId = 0, position = beginAt, phase = TouchPhase.Began };
            }
            else
            {
                finger.deltaPosition = target - finger.position;
                finger.position = target;
                if (releasePending)
                {
                    releasePending = false;
                    finger.phase = TouchPhase.Ended;
                }
                else finger.phase = finger.deltaPosition != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
            }
            mouse = finger.position;
        }

        internal static void Clear()
        {
            down = beginPending = releasePending = false;
            finger = new Touch();
            target = beginAt = Vector2.zero;
            mouse = Vector3.zero;
            multiTouchEnabled = true;
        }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }
}
