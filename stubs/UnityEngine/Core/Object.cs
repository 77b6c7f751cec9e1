// Engine stand-in: the base of every engine object, with Unity's null rules for destroyed objects.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { HideInHierarchy = 1, DontSave = 52 }

    public class Object
    {
        static int s_NextId;
        readonly int m_InstanceID = Interlocked.Increment(ref s_NextId);
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public HideFlags hideFlags { get; set; }
        public override int GetHashCode() { return m_InstanceID; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineLoop.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, instantiateInWorldSpace, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject root in EngineLoop.Roots())
                foreach (Transform t in EngineLoop.Walk(root.transform, false))
                {
                    if (type.IsInstanceOfType(t.gameObject)) found.Add(t.gameObject);
                    foreach (Component c in t.gameObject.m_Components)
                        if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
                }
            return found.ToArray();
        }
    }

    /// <summary>Blank stand-in for missing art: a named object that holds nothing.</summary>
    public static class Placeholder
    {
        /// <summary>A blank asset of the asked type, named as asked (a GameObject for Object and components).</summary>
        public static Object Make(string name, Type type)
        {
            if (type == null || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, true, true);
                if (type != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return go;
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        /// <summary>Blank art with the parts that a ".parts" file lists, one a line: the part's path under the
        /// root ("." for the root), then the full names of the components on it, each followed by the values of
        /// its fields that the art sets, as field=value (for an event, such as a button's onClick,
        /// event=Type.Method: the art's call of that method of the nearest component of that type on or above
        /// the part), "!Type" for a component that the art does not hold there (GetComponent finds none, where
        /// the game adds its own), and "hidden" for a part that the art holds hidden ('#' starts a comment line).</summary>
        internal static GameObject Shaped(string name, string[] lines)
        {
            var go = new GameObject(name, true, true);
            foreach (string line in lines)
            {
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0][0] == '#') continue;
                GameObject part = words[0] == "." ? go : go.transform.Find(words[0]).gameObject;
                Component component = null;
                for (int i = 1; i < words.Length; i++)
                {
                    int equals = words[i].IndexOf('=');
                    if (words[i] == "hidden") { part.SetActive(false); continue; }
                    if (words[i][0] == '!') { (part.m_Lacks = part.m_Lacks ?? new List<string>()).Add(words[i].Substring(1)); continue; }
                    if (equals < 0) { component = part.AddComponent(ComponentType(words[i])); continue; }
                    System.Reflection.FieldInfo field = component.GetType().GetField(words[i].Substring(0, equals));
                    if (field == null && component.GetType().GetProperty(words[i].Substring(0, equals))?.GetValue(component) is Events.UnityEventBase e)
                    {
                        string[] call = words[i].Substring(equals + 1).Split('.');
                        e.m_PersistentCalls.Add(new Events.PersistentCall(part, call[0], call[1]));
                        continue;
                    }
                    field.SetValue(component, Convert.ChangeType(words[i].Substring(equals + 1), field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            return go;
        }

        /// <summary>An engine type, else a type of the game's code loaded beside the engine.</summary>
        static Type ComponentType(string fullName)
        {
            Type type = typeof(Placeholder).Assembly.GetType(fullName);
            if (type != null) return type;
            foreach (System.Reflection.Assembly a in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Placeholder).Assembly).Assemblies)
            {
                type = a.GetType(fullName);
                if (type != null) return type;
            }
            throw new ArgumentException("no component type " + fullName);
        }
    }
}
