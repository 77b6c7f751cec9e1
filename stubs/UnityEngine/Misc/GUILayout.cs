// Engine stand-in: immediate-mode GUI layout. The frame loop calls each live script's OnGUI once a frame,
// as Unity does; what a script lays out there is kept for its object until the next pass, so the screen
// listing shows it, and a click that names a button's label on that object presses it in the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUILayout
    {
        public static bool Button(string text) { return ImmediateGUI.Button(text); }
        public static string TextField(string text) { ImmediateGUI.Add("[GUI TextField \"" + text + "\"]"); return text; }
    }

    internal static class ImmediateGUI
    {
        static readonly Dictionary<GameObject, List<string>> s_Drawn = new Dictionary<GameObject, List<string>>();
        static readonly List<KeyValuePair<GameObject, string>> s_Presses = new List<KeyValuePair<GameObject, string>>();
        static List<KeyValuePair<GameObject, string>> s_Pressing = new List<KeyValuePair<GameObject, string>>();
        static GameObject s_Current;

        internal static void Reset() { s_Drawn.Clear(); s_Presses.Clear(); s_Pressing.Clear(); s_Current = null; }

        /// <summary>A click on the button of that label that the object lays out next.</summary>
        internal static void Press(GameObject go, string label) { s_Presses.Add(new KeyValuePair<GameObject, string>(go, label)); }

        /// <summary>Starts a frame's pass: what was laid out before is dropped, the clicks since then apply.</summary>
        internal static void BeginPass()
        {
            s_Drawn.Clear();
            s_Pressing = new List<KeyValuePair<GameObject, string>>(s_Presses);
            s_Presses.Clear();
        }

        internal static void Begin(MonoBehaviour mb) { s_Current = mb.gameObject; }
        internal static void End() { s_Current = null; }

        internal static void Add(string part)
        {
            if (s_Current == null) return;
            if (!s_Drawn.TryGetValue(s_Current, out List<string> parts)) s_Drawn[s_Current] = parts = new List<string>();
            parts.Add(part);
        }

        internal static bool Button(string text)
        {
            Add("[GUI Button \"" + text + "\"]");
            int i = s_Pressing.FindIndex(p => p.Key == (object)s_Current && p.Value == text);
            if (i < 0) return false;
            s_Pressing.RemoveAt(i);
            return true;
        }

        internal static IEnumerable<string> Drawn(GameObject go)
        {
            return s_Drawn.TryGetValue(go, out List<string> parts) ? parts : new List<string>();
        }
    }
}
