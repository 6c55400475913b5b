// Stand-in for Unity's Input, Time and Screen: one pointer (mouse button 0 and touch 0) and keys fed by Engine,
// simulated time, a 1080x1920 portrait screen.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only three keys exist here; Unity's KeyCode has a member for every key and button.
    /// </summary>
    public enum KeyCode { A, S, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Vector2? pointer;
        internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector2? held, wasHeld;
        static Vector2 last, previous;

        // Samples what Engine was fed since the last frame; edges last one frame.
        internal static void NextFrame()
        {
            wasHeld = held;
            held = pointer;
            previous = last;
            if (held != null) last = held.Value;
            keys = pendingKeys;
            pendingKeys = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            pointer = held = wasHeld = null;
            last = previous = Vector2.zero;
            keys.Clear();
            pendingKeys.Clear();
        }

        public static Vector3 mousePosition => last;
        public static bool GetMouseButtonDown(int button) => button == 0 && held != null && wasHeld == null;
        public static bool GetMouseButtonUp(int button) => button == 0 && held == null && wasHeld != null;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static int touchCount => held != null || wasHeld != null ? 1 : 0;
        public static Touch GetTouch(int index) => new Touch
        {
            position = last,
            phase = held == null ? TouchPhase.Ended : wasHeld == null ? TouchPhase.Began
                : last != previous ? TouchPhase.Moved : TouchPhase.Stationary
        };
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 outside fixed steps here; Unity measures the real time of each frame.
        /// </summary>
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : 1 / 60f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }
}
