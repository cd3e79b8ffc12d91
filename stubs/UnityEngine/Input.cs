// Stand-in of the Unity engine for running the game's scripts outside the engine: Input. There are no
// touches, keys or mouse presses unless the host feeds them (Input.Feed...).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds input in current and previous sets that BeginFrame advances once per frame, so the
    /// Down and Up queries compare this frame with the last. Fed values wait in the Next fields
    /// until then.
    /// </summary>
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static Touch[] s_Touches = new Touch[0];
        private static Touch[] s_NextTouches;
        private static readonly bool[] s_Mouse = new bool[3], s_MousePrev = new bool[3], s_MouseNext = new bool[3];
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysPrev = new HashSet<KeyCode>(), s_KeysNext = new HashSet<KeyCode>();
        private static Vector3 s_MousePosition, s_MouseNextPosition;
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        // ---- the host's feed: takes effect from the next frame (EngineLoop.Step) ----
        public static void FeedMouse(Vector3 position, int button, bool pressed)
        {
            s_MouseNextPosition = position;
            if (button >= 0 && button < 3) s_MouseNext[button] = pressed;
        }
        public static void FeedMousePosition(Vector3 position) { s_MouseNextPosition = position; }
        public static void FeedTouches(params Touch[] touches) { s_NextTouches = touches ?? new Touch[0]; }
        public static void FeedKey(KeyCode key, bool pressed) { if (pressed) s_KeysNext.Add(key); else s_KeysNext.Remove(key); }
        public static void FeedAxis(string axisName, float value) { s_Axes[axisName] = value; }

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++) { s_MousePrev[i] = s_Mouse[i]; s_Mouse[i] = s_MouseNext[i]; }
            s_MousePosition = s_MouseNextPosition;
            s_KeysPrev.Clear(); s_KeysPrev.UnionWith(s_Keys);
            s_Keys.Clear(); s_Keys.UnionWith(s_KeysNext);
            if (s_NextTouches != null) { s_Touches = s_NextTouches; s_NextTouches = null; }
            else
            {
                // A touch that ended or was cancelled is gone the next frame; one that began stays, stationary.
                List<Touch> left = new List<Touch>();
                foreach (Touch t in s_Touches)
                {
                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                    Touch s = t;
                    s.phase = TouchPhase.Stationary;
                    s.deltaPosition = Vector2.zero;
                    left.Add(s);
                }
                s_Touches = left.ToArray();
            }
        }

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; }
        public static bool touchSupported { get { return false; } }
        public static bool mousePresent { get { return true; } }
        public static bool anyKey { get { return s_Keys.Count > 0 || s_Mouse[0] || s_Mouse[1] || s_Mouse[2]; } }
        public static bool anyKeyDown { get { return s_Keys.Count > s_KeysPrev.Count || GetMouseButtonDown(0) || GetMouseButtonDown(1) || GetMouseButtonDown(2); } }
        public static string inputString { get { return ""; } }
        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_Mouse[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_Mouse[button] && !s_MousePrev[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && !s_Mouse[button] && s_MousePrev[button]; }
        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key) && !s_KeysPrev.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_Keys.Contains(key) && s_KeysPrev.Contains(key); }
        /// <summary>
        /// Named keys, virtual buttons and inputString never see fed keys and always report
        /// nothing, unlike Unity, which maps them to the pressed keys.
        /// </summary>
        public static bool GetKey(string name) { return false; }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyUp(string name) { return false; }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }
        public static float GetAxis(string axisName) { float v; return s_Axes.TryGetValue(axisName, out v) ? v : 0f; }
        /// <summary>
        /// Both calls return a fed axis value exactly as fed, whereas Unity smooths GetAxis, so the
        /// two differ there.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
    }
}
