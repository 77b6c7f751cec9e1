// Engine stand-in: the scene's objects and the frame loop (life cycle, coroutines, Invoke, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_StepFrame;
        internal bool m_Done;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done = true;
        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// In this stub progress is only ever 0 or 1, whereas Unity reports values in between while
        /// the operation runs.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
    }

    internal static class EngineLoop
    {
        internal sealed class InvokeEntry
        {
            internal readonly string method; internal readonly float time;
            internal InvokeEntry(string method, float time) { this.method = method; this.time = time; }
        }

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_Invokers = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        internal static void Reset()
        {
            foreach (GameObject root in s_Roots)
                foreach (Transform t in Walk(root.transform, false))
                {
                    foreach (Component c in t.m_GameObject.m_Components) c.m_Destroyed = true;
                    t.m_GameObject.m_Destroyed = true;
                }
            s_Roots.Clear(); s_Behaviours.Clear(); s_Invokers.Clear(); s_Coroutines.Clear(); s_PendingDestroy.Clear();
            ImmediateGUI.Reset();
            Gizmos.Reset();
        }

        // ---- scene roots and walking ----
        internal static void AddRoot(GameObject go) { if (!s_Roots.Contains(go)) s_Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }
        internal static int RootIndex(GameObject go) { return s_Roots.IndexOf(go); }
        internal static List<GameObject> Roots() { return new List<GameObject>(s_Roots); }

        /// <summary>The subtree in pre-order (this node first), skipping inactive branches when asked.</summary>
        internal static List<Transform> Walk(Transform t, bool activeOnly)
        {
            var list = new List<Transform>();
            WalkInto(t, activeOnly, list);
            return list;
        }
        static void WalkInto(Transform t, bool activeOnly, List<Transform> list)
        {
            if (ReferenceEquals(t, null) || t.m_GameObject.m_Destroyed || (activeOnly && !t.gameObject.activeInHierarchy)) return;
            list.Add(t);
            foreach (Transform c in t.m_Children.ToArray()) WalkInto(c, activeOnly, list);
        }

        /// <summary>An asset subtree put under a scene object joins the scene and its life cycle.</summary>
        internal static void IntoScene(Transform t)
        {
            foreach (Transform x in Walk(t, false))
            {
                x.gameObject.m_IsAsset = false;
                foreach (Component c in x.gameObject.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !s_Behaviours.Contains(mb)) s_Behaviours.Add(mb);
            }
            if (t.gameObject.activeInHierarchy) Activation(t.gameObject, true);
        }

        // ---- life cycle ----
        internal static void Added(MonoBehaviour mb)
        {
            if (mb.gameObject.m_IsAsset) return;
            s_Behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void Activation(GameObject go, bool active)
        {
            foreach (Transform t in Walk(go.transform, false))
            {
                if (t.gameObject.activeInHierarchy != active) continue;
                foreach (Component c in t.gameObject.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                    if (active) { if (t.gameObject.activeInHierarchy) Wake(mb); }
                    else
                    {
                        Sleep(mb);
                        StopCoroutines(mb, x => true);
                    }
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.gameObject == null || !mb.gameObject.activeInHierarchy || mb.gameObject.m_IsAsset) return;
            if (mb.enabled) Wake(mb); else Sleep(mb);
        }

        // ---- reflection calls ----
        static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out MethodInfo cached)) return cached;
                MethodInfo found = null;
                for (Type t = type; t != null && found == null && t != typeof(object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && (args < 0 || m.GetParameters().Length == args)) { found = m; break; }
                s_Methods[key] = found;
                return found;
            }
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, null);
                // Here any zero-argument message that returns an IEnumerator, Awake or Update as
                // much as Start, is started as a coroutine, whereas Unity runs only Start and some
                // event messages that way.
                if (r is IEnumerator e && !mb.m_Destroyed) StartCoroutine(mb, e, name);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static object CallMethod(MonoBehaviour mb, string name, object arg, out bool found)
        {
            MethodInfo m = Find(mb.GetType(), name, 1);
            if (m == null || arg == null && m.GetParameters()[0].ParameterType.IsValueType) m = Find(mb.GetType(), name, 0);
            found = m != null;
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static bool SendMessage(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    CallMethod(mb, name, value, out bool found);
                    any |= found;
                }
            return any;
        }

        internal static void Broadcast(string name, object value)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.isActiveAndEnabled) CallMethod(mb, name, value, out bool _);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName, m_StepFrame = Time.frameCount };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines)
                if (c.m_Owner == (object)owner && match(c)) c.m_Done = true;
        }

        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = y;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            object w = co.m_Wait;
            if (co.m_StepFrame == Time.frameCount) return false;
            if (w is Coroutine c) return c.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            // A yielded value that is not a Coroutine, an AsyncOperation or an IEnumerator (those
            // are pushed in Step) resumes on the next frame whatever it is, whereas Unity's own
            // yield instructions each wait for the time or moment they name.
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner == null || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; continue; }
                if (!Ready(co)) continue;
                co.m_StepFrame = Time.frameCount;
                Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- Invoke ----
        internal static void Invoking(MonoBehaviour mb) { if (!s_Invokers.Contains(mb)) s_Invokers.Add(mb); }

        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in s_Invokers.ToArray())
            {
                if (mb == null) { s_Invokers.Remove(mb); continue; }
                foreach (InvokeEntry e in mb.m_Invokes.ToArray())
                {
                    if (Time.time < e.time || !mb.m_Invokes.Contains(e)) continue;
                    mb.m_Invokes.Remove(e);
                    CallMethod(mb, e.method, null, out bool _);
                }
                if (mb.m_Invokes.Count == 0) s_Invokers.Remove(mb);
            }
        }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var p in s_PendingDestroy.ToArray())
                if (p.Value <= Time.time)
                {
                    s_PendingDestroy.Remove(p);
                    if (p.Key) DestroyNow(p.Key);
                }
        }

        /// <summary>
        /// Destroying a Transform here destroys its whole object, whereas Unity refuses to destroy
        /// a Transform and logs an error.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Activation(go, false);
                List<Transform> tree = Walk(go.transform, false);
                foreach (Transform t in tree)
                    foreach (Component c in t.m_GameObject.m_Components.ToArray()) DestroyComponent(c, false);
                foreach (Transform t in tree) t.m_GameObject.m_Destroyed = true;
                Transform parent = go.transform.m_Parent;
                if (parent != null) parent.m_Children.Remove(go.transform);
                else RemoveRoot(go);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c, bool alone)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (alone) Sleep(mb);
                StopCoroutines(mb, x => true);
                mb.m_Invokes.Clear();
                if (mb.m_Awoken) Call(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
            if (alone) c.gameObject.m_Components.Remove(c);
        }

        /// <summary>Destroys every scene root that DontDestroyOnLoad did not keep, as loading a scene does.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject root in Roots())
                if (!root.m_DontDestroy) DestroyNow(root);
        }

        /// <summary>Calls OnDrawGizmos on every live script, as the editor's scene view does when it draws.</summary>
        internal static void DrawGizmos()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.isActiveAndEnabled)
                {
                    Gizmos.color = Color.white;
                    Gizmos.matrix = Matrix4x4.identity;
                    Call(mb, "OnDrawGizmos");
                }
        }

        // ---- the frame ----
        internal static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            MonoBehaviour[] list = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in list)
                if (!mb.m_Destroyed && !mb.m_Started && mb.m_Awoken && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
            // FixedUpdate runs exactly once per frame here, whereas Unity calls it zero or more
            // times per frame on a fixed timestep.
            foreach (MonoBehaviour mb in list) if (Live(mb)) Call(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in list) if (Live(mb)) Call(mb, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (MonoBehaviour mb in list) if (Live(mb)) Call(mb, "LateUpdate");
            ImmediateGUI.BeginPass();
            // OnGUI runs once per frame here, whereas Unity calls it several times per frame, once
            // for each GUI event such as layout, repaint and input.
            foreach (MonoBehaviour mb in list)
                if (Live(mb) && Find(mb.GetType(), "OnGUI", 0) != null)
                {
                    ImmediateGUI.Begin(mb);
                    Call(mb, "OnGUI");
                    ImmediateGUI.End();
                }
            RunDestroys();
        }

        static bool Live(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_Started && mb.isActiveAndEnabled; }
    }
}
