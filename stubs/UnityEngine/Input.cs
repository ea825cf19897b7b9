// Stand-in for the Unity engine: Input, set by the console's `key NAME down|up`, `axis NAME VALUE` and
// `touch ID began|moved|stationary|ended X Y`; Touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_pendingDown = new HashSet<KeyCode>(), s_pendingUp = new HashSet<KeyCode>();
        static readonly HashSet<string> s_buttons = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static HashSet<string> s_buttonsDown = new HashSet<string>(StringComparer.OrdinalIgnoreCase), s_buttonsUp = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static HashSet<string> s_pendingButtonsDown = new HashSet<string>(StringComparer.OrdinalIgnoreCase), s_pendingButtonsUp = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static Touch[] s_touches = new Touch[0];
        // Fingers told by the console since the last frame: id -> (phase, position).
        static readonly Dictionary<int, KeyValuePair<TouchPhase, Vector2>> s_pendingTouches = new Dictionary<int, KeyValuePair<TouchPhase, Vector2>>();
        static readonly Dictionary<string, KeyCode> s_buttonKeys = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
        {
            { "Jump", KeyCode.Space }, { "Fire1", KeyCode.Mouse0 }, { "Fire2", KeyCode.Mouse1 }, { "Submit", KeyCode.Return }, { "Cancel", KeyCode.Escape },
        };

        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches { get { return s_touches; } }
        public static int touchCount { get { return s_touches.Length; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static bool anyKey { get { return s_held.Count > 0 || s_buttons.Count > 0; } }
        public static bool anyKeyDown { get { return s_down.Count > 0 || s_buttonsDown.Count > 0; } }

        public static bool GetButton(string buttonName)
        {
            // A button name that is neither set nor mapped to a key gives false here, unlike
            // Unity, which throws an ArgumentException for a button that is not set up.
            return s_buttons.Contains(buttonName) || (s_buttonKeys.TryGetValue(buttonName, out var k) && GetKey(k));
        }
        public static bool GetButtonDown(string buttonName)
        {
            return s_buttonsDown.Contains(buttonName) || (s_buttonKeys.TryGetValue(buttonName, out var k) && GetKeyDown(k));
        }
        public static bool GetButtonUp(string buttonName)
        {
            return s_buttonsUp.Contains(buttonName) || (s_buttonKeys.TryGetValue(buttonName, out var k) && GetKeyUp(k));
        }

        public static float GetAxis(string axisName)
        {
            if (s_axes.TryGetValue(axisName, out var v)) return v;
            if (axisName == "Horizontal") return Dir(KeyCode.D, KeyCode.RightArrow) - Dir(KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Dir(KeyCode.W, KeyCode.UpArrow) - Dir(KeyCode.S, KeyCode.DownArrow);
            // An axis name that is neither set nor Horizontal or Vertical gives 0 here, unlike
            // Unity, which throws an ArgumentException for an axis that is not set up.
            return 0f;
        }
        /// <summary>
        /// GetAxis has no smoothing in this stub, so both return the same value at once, for
        /// example 1 while D is held. In Unity, GetAxis eases toward that value over several frames
        /// and only GetAxisRaw jumps.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        static float Dir(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down) { if (s_held.Add(key)) s_pendingDown.Add(key); }
            else if (s_held.Remove(key)) s_pendingUp.Add(key);
        }
        internal static void SetButton(string name, bool down)
        {
            if (down) { if (s_buttons.Add(name)) s_pendingButtonsDown.Add(name); }
            else if (s_buttons.Remove(name)) s_pendingButtonsUp.Add(name);
        }
        internal static void SetAxis(string name, float value) { s_axes[name] = value; }
        internal static void SetTouch(int fingerId, TouchPhase phase, Vector2 position) { s_pendingTouches[fingerId] = new KeyValuePair<TouchPhase, Vector2>(phase, position); }

        // As Unity: a new finger begins; a told finger takes its phase and moves by deltaPosition; a kept finger
        // turns stationary; an ended finger is gone on the next frame.
        static void NextTouches()
        {
            var list = new List<Touch>();
            foreach (var t in s_touches)
            {
                var n = t;
                if (s_pendingTouches.TryGetValue(t.fingerId, out var p))
                {
                    s_pendingTouches.Remove(t.fingerId);
                    n.phase = p.Key == TouchPhase.Began ? TouchPhase.Moved : p.Key;
                    n.deltaPosition = p.Value - t.position;
                    n.position = p.Value;
                    n.deltaTime = Time.time - t.m_changed;
                    n.m_changed = Time.time;
                }
                else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                else { n.phase = TouchPhase.Stationary; n.deltaPosition = Vector2.zero; }
                list.Add(n);
            }
            foreach (var p in s_pendingTouches)
                list.Add(new Touch { fingerId = p.Key, phase = TouchPhase.Began, position = p.Value.Value, tapCount = 1, m_changed = Time.time });
            s_pendingTouches.Clear();
            s_touches = list.ToArray();
        }

        internal static void BeginFrame()
        {
            s_down = s_pendingDown; s_pendingDown = new HashSet<KeyCode>();
            s_up = s_pendingUp; s_pendingUp = new HashSet<KeyCode>();
            s_buttonsDown = s_pendingButtonsDown; s_pendingButtonsDown = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            s_buttonsUp = s_pendingButtonsUp; s_pendingButtonsUp = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            NextTouches();
        }

        internal static void Reset()
        {
            s_held.Clear(); s_down.Clear(); s_up.Clear(); s_pendingDown.Clear(); s_pendingUp.Clear();
            s_buttons.Clear(); s_buttonsDown.Clear(); s_buttonsUp.Clear(); s_pendingButtonsDown.Clear(); s_pendingButtonsUp.Clear();
            s_axes.Clear();
            s_touches = new Touch[0]; s_pendingTouches.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        internal float m_changed;
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
}
