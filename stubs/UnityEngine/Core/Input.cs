// Engine stand-in: the input device. The host holds keys for a number of frames; there is no touch screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27, A = 97, D = 100, E = 101, J = 106, K = 107, S = 115, W = 119, F3 = 284, F5 = 286
    }
    /// <summary>
    /// Stationary, which Unity numbers 2, has no member here.
    /// </summary>
    public enum TouchPhase { Began = 0, Moved = 1, Ended = 3, Canceled = 4 }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> s_Hold = new Dictionary<KeyCode, int>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<KeyCode, int>> s_Pending = new List<KeyValuePair<KeyCode, int>>();

        /// <summary>Presses a key from the next frame on, held for the given number of frames.</summary>
        internal static void Press(KeyCode key, int frames)
        {
            lock (s_Pending) s_Pending.Add(new KeyValuePair<KeyCode, int>(key, Math.Max(1, frames)));
        }

        internal static void BeginFrame()
        {
            s_Down.Clear(); s_Up.Clear();
            foreach (KeyCode k in new List<KeyCode>(s_Hold.Keys))
                if (--s_Hold[k] <= 0) { s_Hold.Remove(k); s_Up.Add(k); }
            lock (s_Pending)
            {
                foreach (var p in s_Pending)
                {
                    if (!s_Hold.ContainsKey(p.Key)) s_Down.Add(p.Key);
                    s_Up.Remove(p.Key);
                    s_Hold[p.Key] = p.Value;
                }
                s_Pending.Clear();
            }
        }

        public static bool GetKey(KeyCode key) { return s_Hold.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// No touch is ever reported here, unlike Unity, which counts the fingers on a touch
        /// screen; with no touches, every GetTouch call throws.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
    }
}
