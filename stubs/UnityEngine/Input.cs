// Stand-in for Unity's Time and Input (Unity engine, not available here). Time moves at a fixed 1/60 s
// a frame (scaled by timeScale); Input is fed by the host for the next frame (Host* methods).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static float s_Time, s_Real, s_SinceLevel;
        static int s_Frame;

        public static float timeScale = 1f;

        /// <summary>
        /// Each frame lasts the fixed Engine.FrameTime times timeScale, so deltaTime never varies
        /// with load. In Unity it is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * timeScale;
        /// <summary>
        /// No smoothing is done in this stub: it returns deltaTime as it is, while Unity averages
        /// it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float time => s_Time;
        /// <summary>
        /// This grows by Engine.FrameTime on each Advance, not with wall-clock time as in Unity, so
        /// it stands still between frames.
        /// </summary>
        public static float realtimeSinceStartup => s_Real;
        public static float timeSinceLevelLoad => s_SinceLevel;
        public static int frameCount => s_Frame;

        internal static void Advance()
        {
            s_Frame++;
            s_Time += deltaTime;
            s_SinceLevel += deltaTime;
            s_Real += Engine.FrameTime;
        }

        internal static void LevelLoaded() => s_SinceLevel = 0f;

        internal static void Clear()
        {
            s_Time = s_Real = s_SinceLevel = 0f;
            s_Frame = 0;
            timeScale = 1f;
        }
    }

    /// <summary>
    /// Only these few keys exist, and their numbers follow declaration order (None = 0, A = 1), not
    /// Unity's KeyCode numbering, so int casts and stored key numbers do not match Unity.
    /// </summary>
    public enum KeyCode { None, A, B, L, Escape, Home, Insert, PageUp }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> s_PendingKeys = new List<(KeyCode, bool)>();
        static readonly List<(int button, bool press)> s_PendingButtons = new List<(int, bool)>();
        static readonly bool[] s_Button = new bool[3], s_ButtonDown = new bool[3], s_ButtonUp = new bool[3];
        static readonly List<Touch> s_PendingTouches = new List<Touch>();
        static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

        public static bool GetMouseButtonDown(int button) => s_ButtonDown[button];
        public static bool GetMouseButtonUp(int button) => s_ButtonUp[button];

        public static int touchCount => s_Touches.Length;
        public static Touch[] touches => (Touch[])s_Touches.Clone();
        public static Touch GetTouch(int index) => s_Touches[index];

        // ---- host side: what the player does in the next frame ----
        public static void HostPress(KeyCode key) => s_PendingKeys.Add((key, true));
        public static void HostRelease(KeyCode key) => s_PendingKeys.Add((key, false));

        public static void HostMouse(Vector3 position, int button = 0, bool? press = null)
        {
            mousePosition = position;
            if (press.HasValue) s_PendingButtons.Add((button, press.Value));
        }

        public static void HostTouch(Touch touch) => s_PendingTouches.Add(touch);

        internal static void BeginFrame()
        {
            foreach (var (key, press) in s_PendingKeys)
            {
                if (press) { if (s_Held.Add(key)) s_Down.Add(key); }
                else if (s_Held.Remove(key)) s_Up.Add(key);
            }
            s_PendingKeys.Clear();
            foreach (var (b, press) in s_PendingButtons)
            {
                if (press && !s_Button[b]) s_ButtonDown[b] = true;
                if (!press && s_Button[b]) s_ButtonUp[b] = true;
                s_Button[b] = press;
            }
            s_PendingButtons.Clear();
            s_Touches = s_PendingTouches.ToArray();
            s_PendingTouches.Clear();
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            for (int i = 0; i < 3; i++) s_ButtonDown[i] = s_ButtonUp[i] = false;
        }

        internal static void Clear()
        {
            EndFrame();
            s_Held.Clear();
            s_PendingKeys.Clear();
            s_PendingButtons.Clear();
            s_PendingTouches.Clear();
            s_Touches = new Touch[0];
            for (int i = 0; i < 3; i++) s_Button[i] = false;
            mousePosition = Vector3.zero;
        }
    }
}
