// Stand-in for the Unity engine: Input, fed by the host (touches, keys, mouse buttons).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
        public float pressure { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        LeftShift = 304, RightShift = 303, LeftControl = 306, RightControl = 305,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Menu = 319
    }

    public static partial class Input
    {
        static Touch[] s_Touches = new Touch[0];
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();   // pressed this frame
        static readonly bool[] s_Mouse = new bool[3];
        static readonly bool[] s_MouseDown = new bool[3];

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length) throw new UnityException("Index out of bounds.");
            return s_Touches[index];
        }

        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_MouseDown[button]; }

        // ---- host-facing ----

        /// <summary>Host: the touches currently on the screen (kept until changed).</summary>
        public static void SetTouches(params Touch[] touches) { s_Touches = touches == null ? new Touch[0] : (Touch[])touches.Clone(); }

        /// <summary>Host: a key press; GetKeyDown is true during the next frame.</summary>
        public static void PressKey(KeyCode key) { s_KeysDown.Add(key); }

        /// <summary>Host: mouse button state; the Down flag is true for the next frame.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (button < 0 || button > 2 || s_Mouse[button] == down) return;
            s_Mouse[button] = down;
            if (down) s_MouseDown[button] = true;
        }

        /// <summary>End of frame: per-frame flags cleared; touches become Stationary.</summary>
        internal static void EndFrame()
        {
            // as on a device: Began / Moved last one frame, Ended / Canceled touches are gone the frame after
            var kept = new List<Touch>();
            foreach (Touch t in s_Touches)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                Touch n = t;
                n.phase = TouchPhase.Stationary;
                n.deltaPosition = Vector2.zero;
                kept.Add(n);
            }
            s_Touches = kept.ToArray();
            s_KeysDown.Clear();
            s_MouseDown[0] = s_MouseDown[1] = s_MouseDown[2] = false;
        }

        internal static void ResetState()
        {
            s_Touches = new Touch[0];
            s_KeysDown.Clear();
            for (int i = 0; i < 3; i++) s_Mouse[i] = s_MouseDown[i] = false;
        }
    }
}
