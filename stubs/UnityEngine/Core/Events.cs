// Engine stand-in: UnityEvent and UnityAction, the events that UI components fire. An event may also hold
// the calls that the art sets on it (a prefab's persistent listeners), which run first, as in Unity.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected readonly List<object> m_Calls = new List<object>();
        internal readonly List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        /// <summary>Runs the calls that the art set, then gives the ones added at run time.</summary>
        protected object[] Calls() { foreach (PersistentCall p in m_PersistentCalls.ToArray()) p.Invoke(); return m_Calls.ToArray(); }
    }

    /// <summary>A call that the art sets: the method of that name, with its default arguments, of the component of
    /// that type on the target object or the nearest one above it (the screen that holds the part), found when
    /// the event fires.</summary>
    internal sealed class PersistentCall
    {
        internal Object target;
        internal readonly string type, method;
        internal PersistentCall(Object target, string type, string method) { this.target = target; this.type = type; this.method = method; }

        internal void Invoke()
        {
            for (Transform t = ((GameObject)target).transform; t != null; t = t.parent)
                foreach (Component c in t.GetComponents<Component>())
                    if (c.GetType().Name == type)
                    {
                        System.Reflection.MethodInfo m = c.GetType().GetMethod(method);
                        m.Invoke(c, System.Array.ConvertAll(m.GetParameters(), a => a.DefaultValue));
                        return;
                    }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
        public void Invoke() { foreach (UnityAction a in Calls()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls()) a(arg0); }
    }
}
