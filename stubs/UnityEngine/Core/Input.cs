// Stand-in for UnityEngine.Input: axes, keys, buttons, the mouse and touches, all fed by the host's
// typed commands (key, button, mouse, touch, drag, release).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        class Finger
        {
            public int id, taps;
            public Vector2 position, last;
            public bool down = true, up, began = true;
            public TouchPhase phase;
        }

        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly List<Finger> fingers = new List<Finger>();
        static (Vector2 pos, float time, int taps) lastTap = (Vector2.zero, -10, 0);

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }

        internal static void Reset()
        {
            axes.Clear(); held.Clear(); fingers.Clear();
            mousePosition = Vector3.zero; acceleration = Vector3.zero; lastTap = (Vector2.zero, -10, 0);
        }

        internal static void SetAxis(string name, float value) => axes[name] = value;
        internal static void SetButton(string name, bool down)
        {
            if (down) held.Add(name);
            else held.Remove(name);
        }

        internal static void TouchDown(int id, Vector2 p)
        {
            fingers.RemoveAll(f => f.id == id);
            var f = new Finger { id = id, position = p, last = p };
            bool again = Time.unscaledTime - lastTap.time < 0.3f && (lastTap.pos - p).magnitude < 50;
            f.taps = again ? lastTap.taps + 1 : 1;
            fingers.Add(f);
        }

        internal static void TouchMove(int id, Vector2 p)
        {
            var f = fingers.FirstOrDefault(x => x.id == id && !x.up);
            if (f != null) f.position = p;
        }

        internal static void TouchUp(int id)
        {
            var f = fingers.FirstOrDefault(x => x.id == id && !x.up);
            if (f == null) return;
            f.up = true;
            lastTap = (f.position, Time.unscaledTime, f.taps);
        }

        internal static bool Touching(int id) => fingers.Any(f => f.id == id && !f.up);
        internal static Vector2 TouchPosition(int id) => fingers.FirstOrDefault(f => f.id == id)?.position ?? Vector2.zero;

        internal static void BeginFrame()
        {
            foreach (var f in fingers)
            {
                f.phase = f.up ? TouchPhase.Ended : f.began ? TouchPhase.Began : f.position != f.last ? TouchPhase.Moved : TouchPhase.Stationary;
                f.began = false;
            }
        }

        internal static void EndFrame()
        {
            fingers.RemoveAll(f => f.up && f.phase == TouchPhase.Ended);
            foreach (var f in fingers) f.last = f.position;
        }

        public static int touchCount => fingers.Count;
        public static Touch GetTouch(int index)
        {
            var f = fingers[index];
            return new Touch { fingerId = f.id, position = f.position, deltaPosition = f.position - f.last, deltaTime = Time.deltaTime, tapCount = f.taps, phase = f.phase };
        }

        /// <summary>
        /// Returns the raw value the host set, with no smoothing or sensitivity, unlike Unity,
        /// which smooths keyboard-driven axes.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        /// <summary>
        /// Keys, buttons and mouse buttons share one set of held names, so a button counts as held
        /// only if the host held that exact name. No Input Manager mapping is applied as in Unity.
        /// </summary>
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
    }
}
