// Engine stand-in: what a host (the example program or a test) calls in place of Unity's player: set-up,
// one call a frame, the player's input (click, type, drag, key), the platform's (pause, resume, a new screen
// size, an SDK callback by message) and the screen as text (show).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>A component that the screen listing describes (a text, a button, an input field).</summary>
    internal interface IHostView { string Describe(); }
    /// <summary>A component that takes typed text.</summary>
    internal interface IHostInput { void Enter(string text); }

    public static class EngineHost
    {
        static readonly List<string> s_Errors = new List<string>();

        /// <summary>Errors and exceptions logged since Init, as the console showed them.</summary>
        public static IList<string> Errors { get { lock (s_Errors) return s_Errors.ToArray(); } }
        internal static void NoteError(LogType type, string text) { lock (s_Errors) s_Errors.Add(type + ": " + text); }

        /// <summary>
        /// Starts afresh: no objects, input, errors or log listeners; dataPath is the game's Assets folder, the other paths go under root.
        /// A host that plays Unity's editor (which runs the editor's tools) says so: Application.isEditor is then true.
        /// </summary>
        public static void Init(string dataPath, string root, bool editor = false)
        {
            EngineLoop.Reset();
            lock (s_Errors) s_Errors.Clear();
            Application.ClearLogCallbacks();
            Application.SetFolders(dataPath, root, editor);
        }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float deltaTime = 1f / 30f) { EngineLoop.Frame(deltaTime); }
        public static void Frames(int count, float deltaTime = 1f / 30f) { for (int i = 0; i < count; i++) Frame(deltaTime); }

        public static void Pause(bool paused) { EngineLoop.Broadcast("OnApplicationPause", paused); }
        public static void SetScreenSize(int width, int height) { Screen.SetResolution(width, height, Screen.fullScreen); }

        /// <summary>What the platform's SDK does to call the game back: "METHOD [ARG]" sent to the named object, the
        /// argument a string (empty when none is given), as UnitySendMessage does.</summary>
        public static bool Message(string objectName, string methodAndArg)
        {
            GameObject go = GameObject.Find(objectName ?? "");
            if (go == null) return false;
            string[] m = (methodAndArg ?? "").Split(new[] { ' ' }, 2);
            go.SendMessage(m[0], m.Length > 1 ? m[1] : "");
            return true;
        }

        static string PathOf(Transform t) { return t.m_Parent == null ? t.name : PathOf(t.m_Parent) + "/" + t.name; }

        /// <summary>The active object at this path from a root, or else the one whose path ends with it. A part of the
        /// path may be NAME#N: the Nth active object of that name under the same parent, counted from 1.</summary>
        public static GameObject FindPath(string path)
        {
            string[] names = path.Trim('/').Split('/');
            GameObject suffix = null;
            foreach (GameObject root in EngineLoop.Roots())
                foreach (Transform t in EngineLoop.Walk(root.transform, true))
                {
                    Transform above = t;
                    int i = names.Length - 1;
                    while (i >= 0 && above != null && Named(above, names[i])) { above = above.m_Parent; i--; }
                    if (i >= 0) continue;
                    if (above == null) return t.gameObject;
                    if (suffix == null) suffix = t.gameObject;
                }
            return suffix;
        }

        /// <summary>Whether a part of a path names the object: its name, or NAME#N when it is the Nth of that name.</summary>
        static bool Named(Transform t, string name)
        {
            if (t.name == name) return true;
            int hash = name.LastIndexOf('#');
            if (hash < 0 || name.Substring(0, hash) != t.name || !int.TryParse(name.Substring(hash + 1), out int n)) return false;
            List<Transform> siblings = t.m_Parent != null ? t.m_Parent.m_Children : EngineLoop.Roots().ConvertAll(g => g.transform);
            List<Transform> named = siblings.FindAll(s => s.name == t.name && !s.m_GameObject.m_Destroyed && s.gameObject.activeInHierarchy);
            return named.IndexOf(t) == n - 1;
        }

        static bool Deliver<T>(GameObject go, Action<T> call) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.m_Parent)
            {
                bool any = false;
                foreach (Component c in t.gameObject.m_Components.ToArray())
                    if (c is T h && !c.m_Destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    {
                        any = true;
                        try { call(h); }
                        catch (Exception e) { Debug.LogException(e); }
                    }
                if (any) return true;
            }
            return false;
        }

        static PointerEventData Pointer(GameObject go)
        {
            return new PointerEventData(EventSystem.current) { pointerPress = go, pointerEnter = go, position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
        }

        /// <summary>A click on an object: pointer down, up and click, each to the nearest handler upwards.</summary>
        public static bool Click(string path)
        {
            GameObject go = FindPath(path);
            if (go == null) return false;
            PointerEventData e = Pointer(go);
            Deliver<IPointerEnterHandler>(go, h => h.OnPointerEnter(e));
            Deliver<IPointerDownHandler>(go, h => h.OnPointerDown(e));
            Deliver<IPointerUpHandler>(go, h => h.OnPointerUp(e));
            Deliver<IPointerClickHandler>(go, h => h.OnPointerClick(e));
            Deliver<IPointerExitHandler>(go, h => h.OnPointerExit(e));
            return true;
        }

        /// <summary>A click on the immediate-mode GUI button of that label that the object lays out (in its OnGUI) next frame.</summary>
        public static bool Click(string path, string label)
        {
            GameObject go = FindPath(path);
            if (go == null) return false;
            ImmediateGUI.Press(go, label);
            return true;
        }

        /// <summary>
        /// Draws the scene view's gizmos as Unity's editor does (OnDrawGizmos of every live script) and returns what
        /// was drawn, one shape a line: its kind, where (through Gizmos.matrix) and its colour.
        /// </summary>
        public static IList<string> DrawGizmos()
        {
            Gizmos.Begin();
            EngineLoop.DrawGizmos();
            return Gizmos.End();
        }

        /// <summary>A drag on an object by the given screen distance, in one move.</summary>
        public static bool Drag(string path, float dx, float dy)
        {
            GameObject go = FindPath(path);
            if (go == null) return false;
            PointerEventData e = Pointer(go);
            e.pressPosition = e.position;
            Deliver<IPointerDownHandler>(go, h => h.OnPointerDown(e));
            e.dragging = true;
            Deliver<IBeginDragHandler>(go, h => h.OnBeginDrag(e));
            e.delta = new Vector2(dx, dy);
            e.position += e.delta;
            Deliver<IDragHandler>(go, h => h.OnDrag(e));
            Deliver<IEndDragHandler>(go, h => h.OnEndDrag(e));
            Deliver<IDropHandler>(go, h => h.OnDrop(e));
            e.dragging = false;
            Deliver<IPointerUpHandler>(go, h => h.OnPointerUp(e));
            return true;
        }

        /// <summary>Text typed into the input field at the path (its change and end-of-edit events fire).</summary>
        public static bool Type(string path, string text)
        {
            GameObject go = FindPath(path);
            if (go == null) return false;
            foreach (Component c in go.m_Components.ToArray())
                if (c is IHostInput input)
                {
                    try { input.Enter(text); }
                    catch (Exception e) { Debug.LogException(e); }
                    return true;
                }
            return false;
        }

        /// <summary>Holds a key (a KeyCode name) from the next frame on for the given number of frames.</summary>
        public static bool Key(string name, int frames = 1)
        {
            if (!Enum.TryParse(name, true, out KeyCode key)) return false;
            Input.Press(key, frames);
            return true;
        }

        /// <summary>The active objects under the path (else every root) that show something, with what they show,
        /// and the bare parts that a script showed.</summary>
        public static string Show(string path = null)
        {
            var b = new StringBuilder();
            if (!string.IsNullOrEmpty(path))
            {
                GameObject go = FindPath(path);
                if (go != null) ShowInto(go.transform, 0, b, PathOf(go.transform));
            }
            else
                foreach (GameObject root in EngineLoop.Roots())
                    if (root.activeInHierarchy && (root.hideFlags & HideFlags.HideInHierarchy) == 0) ShowInto(root.transform, 0, b, root.name);
            return b.ToString();
        }

        static bool ShowInto(Transform t, int depth, StringBuilder b, string label)
        {
            var parts = new List<string>();
            foreach (Component c in t.gameObject.m_Components)
                if (c is IHostView v && !c.m_Destroyed && (!(c is Behaviour be) || be.enabled))
                {
                    string d = v.Describe();
                    if (!string.IsNullOrEmpty(d)) parts.Add(d);
                }
            parts.AddRange(ImmediateGUI.Drawn(t.gameObject));
            var inner = new StringBuilder();
            bool anyChild = false;
            foreach (Transform child in t.m_Children.ToArray())
                if (child.gameObject.activeSelf && !child.gameObject.m_Destroyed) anyChild |= ShowInto(child, depth + 1, inner, child.name);
            // A bare part that a script showed (a red dot, a marker) is listed by its name alone.
            if (parts.Count == 0 && !anyChild && !t.m_GameObject.m_ActiveSetByScript) return false;
            b.Append(' ', depth * 2).Append(label);
            if (parts.Count > 0) b.Append("  ").Append(string.Join("  ", parts));
            b.Append('\n').Append(inner);
            return true;
        }

        /// <summary>Runs one line of the host's input language; returns what it prints.</summary>
        public static string Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line[0] == '#') return "";
            string[] w = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string arg = w.Length > 1 ? w[1] : null;
            switch (w[0])
            {
                case "click": return (w.Length > 2 ? Click(arg, w[2]) : Click(arg)) ? "" : "no object " + arg + "\n";
                case "type": return Type(arg, w.Length > 2 ? w[2] : "") ? "" : "no input field " + arg + "\n";
                case "drag":
                    string[] d = (w.Length > 2 ? w[2] : "0 0").Split(' ');
                    return Drag(arg, float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture)) ? "" : "no object " + arg + "\n";
                case "key": return Key(arg, w.Length > 2 ? int.Parse(w[2]) : 1) ? "" : "no key " + arg + "\n";
                case "show": return Show(arg);
                case "pause": Pause(true); return "";
                case "resume": Pause(false); return "";
                case "screen":
                    SetScreenSize(int.Parse(arg, CultureInfo.InvariantCulture), int.Parse(w[2], CultureInfo.InvariantCulture));
                    return "";
                case "message": return Message(arg, w.Length > 2 ? w[2] : "") ? "" : "no object " + arg + "\n";
                default: return "unknown command: " + w[0] + "\n";
            }
        }
    }
}
