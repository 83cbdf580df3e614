// Stand-in for the engine: Input (mouse, touches, keys) that the host, a test or a run sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape = 27, Alpha1 = 49, Alpha2 = 50 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public static class Input
    {
        // key: KeyCode value, or -1 - mouse button; value: held, and the frame in which a change shows as Down/Up
        static readonly Dictionary<int, (bool on, int frame)> states = new Dictionary<int, (bool, int)>();
        static Touch[] touchList = new Touch[0];

        static Input() { Engine.Resetting += () => { states.Clear(); touchList = new Touch[0]; mousePosition = Vector3.zero; }; }

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];

        public static bool GetMouseButton(int button) => Get(-1 - button, 0);
        public static bool GetMouseButtonDown(int button) => Get(-1 - button, 1);
        public static bool GetMouseButtonUp(int button) => Get(-1 - button, 2);
        public static bool GetKeyDown(KeyCode key) => Get((int)key, 1);

        /// <summary>Moves the mouse and sets button 0 (Down/Up show in the next frame after a change).</summary>
        public static void SetMouse(Vector3 position, bool down) { mousePosition = position; Set(-1, down); }

        public static void SetKey(KeyCode key, bool down) => Set((int)key, down);

        /// <summary>Sets the touches; as on a device, the mouse follows the first touch.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            touchList = touches ?? new Touch[0];
            if (touchList.Length > 0) SetMouse(touchList[0].position, touchList[0].phase < TouchPhase.Ended);
            else Set(-1, false);
        }

        // a change made between frames shows in the next frame, one made during a frame in the frame after it
        static int ShowFrame => Engine.frameCount + 1;

        static void Set(int key, bool on)
        {
            states.TryGetValue(key, out var s);
            if (s.on != on) states[key] = (on, ShowFrame);
        }

        static bool Get(int key, int mode)
        {
            if (!states.TryGetValue(key, out var s)) return false;
            return mode == 0 ? s.on : s.on == (mode == 1) && s.frame == Engine.frameCount;
        }
    }
}
