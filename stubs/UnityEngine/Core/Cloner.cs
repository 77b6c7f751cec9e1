// Engine stand-in: Instantiate. A tree is copied with its components; serialized fields are copied as
// Unity copies them (of an event, the calls that the art set), and references inside the copied tree point
// at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldStays, Tuple<Vector3, Quaternion> at)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, original.GetType(), new Dictionary<object, object>(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            GameObject go = CopyTree(srcGo, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map, false);
            go.name = srcGo.name + "(Clone)";
            go.m_CopiedRoot = srcGo.m_IsAsset && srcGo.m_Transform.m_Parent == null;
            Transform t = go.m_Transform, st = srcGo.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (worldStays) { t.position = st.position; t.rotation = st.rotation; }
            }
            else if (st.m_Parent != null) { t.m_LocalPosition = st.position; t.m_LocalRotation = st.rotation; }
            if (at != null) { t.position = at.Item1; t.rotation = at.Item2; }
            if (parent == null || !parent.gameObject.m_IsAsset)
            {
                if (parent == null) EngineLoop.AddRoot(go);
                EngineLoop.IntoScene(t);
            }
            return original is Component oc ? (Object)map[oc] : go;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true, src.m_Placeholder);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Lacks = src.m_Lacks;
            go.layer = src.layer; go.tag = src.tag; go.isStatic = src.isStatic;
            map[src] = go;
            Transform st = src.m_Transform;
            if (st is RectTransform && !(go.m_Transform is RectTransform)) go.m_Transform.BecomeRect();
            Transform t = go.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform) CopyFields(st, t, typeof(RectTransform), map, true);
            map[st] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledQuietly(b.enabled);
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.gameObject.m_Destroyed) continue;
                GameObject cg = CopyTree(child.gameObject, map);
                cg.m_Transform.m_Parent = t;
                t.m_Children.Add(cg.m_Transform);
            }
            return go;
        }

        static bool EngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        /// <summary>Copies what Unity serializes: public or [SerializeField] fields of game types, every field of engine types.</summary>
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, bool all)
        {
            for (Type t = type; t != null && t != typeof(object) && !EngineBase(t); t = t.BaseType)
            {
                bool engine = t.Assembly == s_Engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(src) is UnityEventBase e && f.GetValue(dst) is UnityEventBase d)
                        foreach (PersistentCall p in e.m_PersistentCalls) d.m_PersistentCalls.Add(new PersistentCall((Object)Convert(p.target, map, 0), p.type, p.method));
                    if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!all && !engine)
                    {
                        // Compiler-generated fields are skipped before [SerializeField] is
                        // checked, so an auto-property marked [field: SerializeField] keeps its
                        // default in the clone, whereas Unity copies it.
                        if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    }
                    f.SetValue(dst, Convert(f.GetValue(src), map, 0));
                }
            }
        }

        static object Convert(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (depth > 8) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Convert(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object x in (IList)v) list.Add(Convert(x, map, depth + 1));
                return list;
            }
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(v, copy, type, map, false);
                return copy;
            }
            // Any other reference value, such as a dictionary or a class not marked Serializable,
            // ends up shared by the original and the clone; Unity does not serialize such fields,
            // so its clone keeps what the constructor set.
            return v;
        }
    }
}
