// Engine stand-in: GameObject with its components, active flag and Transform tree.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType { Cube = 3 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        /// <summary>Not in the scene: a loaded asset (prefab) that only Instantiate brings in.</summary>
        internal bool m_IsAsset;
        /// <summary>Blank art: Transform.Find makes missing children and GetComponent adds missing components.</summary>
        internal bool m_Placeholder;
        internal bool m_DontDestroy;
        /// <summary>Set once a script shows or hides the object.</summary>
        internal bool m_ActiveSetByScript;
        /// <summary>The root of a copy that Instantiate made of a whole prefab.</summary>
        internal bool m_CopiedRoot;
        /// <summary>The full names of the components that the blank art says it does not hold (its ".parts" file).</summary>
        internal List<string> m_Lacks;

        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        public GameObject(string name, params Type[] components) : this(name, false, false, components) { }

        internal GameObject(string name, bool asset, bool placeholder, Type[] components = null)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Placeholder = placeholder;
            bool rect = placeholder || (components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0);
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) EngineLoop.AddRoot(this);
            if (components != null)
                foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_IsAsset || m_Destroyed) return false;
                Transform p = m_Transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            m_ActiveSetByScript = true;
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) EngineLoop.Activation(this, now);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform)) m_Transform.BecomeRect();
                return m_Transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && FindComponent(t) == null && !t.IsAbstract) AddComponent(t);
            // Blank art cannot say which parts start hidden. The game's screens and loading screens (its
            // BaseUI and ...Loading components) stand hidden in the art until a script shows them, so a
            // blank part that no script has shown or hidden yet is hidden before one is put on it. A
            // screen loaded on its own (the root of a copied prefab, as ViewLoaderMgr loads them) stands
            // shown as its prefab was saved: such screens set their show type in Awake before they are
            // shown, and some are shown by no script (UIGetCarrerPanel when first loaded).
            if (m_Placeholder && !m_ActiveSetByScript && !m_CopiedRoot && IsScreen(componentType))
            {
                SetActive(false);
                m_ActiveSetByScript = false;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.Added(mb);
            return c;
        }

        static bool IsScreen(Type type)
        {
            if (type.Name.EndsWith("Loading", StringComparison.Ordinal)) return true;
            for (Type t = type; t != null; t = t.BaseType)
                if (t.Name == "BaseUI") return true;
            return false;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            if (c == null && m_Placeholder && !m_Destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && (m_Lacks == null || !m_Lacks.Contains(type.FullName)))
                c = AddComponent(type);
            return c;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T t) results.Add(t);
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        /// <summary>On blank art, when nothing below has a T, the object itself gets one, as GetComponent does.</summary>
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (Transform t in EngineLoop.Walk(m_Transform, !includeInactive))
            {
                Component c = t.gameObject.FindComponent(type);
                if (c != null) return c;
            }
            return m_Placeholder ? GetComponent(type) : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); GetComponentsInChildren(includeInactive, l); return l.ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (Transform t in EngineLoop.Walk(m_Transform, !includeInactive))
                foreach (Component c in t.gameObject.m_Components)
                    if (!c.m_Destroyed && c is T x) results.Add(x);
            if (results.Count == 0 && BlankGraphic(typeof(T))) results.Add((T)(object)GetComponent(typeof(T)));
        }
        /// <summary>
        /// On blank art a part with no texts or images (UI graphics) below it shows one itself, as
        /// GetComponentInChildren gives one: a screen that themes the texts of a container finds one.
        /// </summary>
        bool BlankGraphic(Type type)
        {
            return m_Placeholder && !m_Destroyed && !type.IsAbstract && typeof(UI.Graphic).IsAssignableFrom(type);
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                Component c = t.gameObject.FindComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!EngineLoop.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Finds an active object by name or by a path of names joined with '/'.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rootOnly = name[0] == '/';
            string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
            foreach (GameObject root in EngineLoop.Roots())
            {
                if (!root.activeInHierarchy) continue;
                foreach (Transform t in EngineLoop.Walk(root.transform, true))
                {
                    if (t.name == parts[0])
                    {
                        Transform found = parts.Length == 1 ? t : t.Find(parts[1]);
                        if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                    }
                    if (rootOnly) break;
                }
            }
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
            return go;
        }
    }
}
