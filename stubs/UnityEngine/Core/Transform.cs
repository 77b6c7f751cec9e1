// Engine stand-in: the Transform tree (local and world placement, children, sibling order, Find).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has World, numbered 0; Rotate treats any value other than Self as world space.
    /// </summary>
    public enum Space { Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public bool hasChanged { get; set; }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; hasChanged = true; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_LocalScale;
                // Only local scales are multiplied, ignoring rotation; Unity derives lossyScale
                // from the world matrix, so the two differ under a rotated parent with uneven
                // scale.
                for (Transform p = m_Parent; p != null; p = p.m_Parent) s = Vector3.Scale(s, p.m_LocalScale);
                return s;
            }
        }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
        public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public Transform parent { get { HoldBlank(); return m_Parent; } set { SetParent(value, true); } }

        /// <summary>A part that Find made on blank art, not yet asked for its parent.</summary>
        internal bool m_MadeBlank;

        /// <summary>
        /// Blank art cannot say which parts sit in a container of their own. A part that Find made on blank
        /// art, whose parent a script asks for, is first put in a blank holder of its own ("NameHolder", in
        /// its place), so that showing or hiding that parent touches the part alone, as in the art.
        /// </summary>
        void HoldBlank()
        {
            if (!m_MadeBlank) return;
            m_MadeBlank = false;
            Transform p = m_Parent;
            if (p == null || m_GameObject.m_Destroyed) return;
            var holder = new GameObject(name + "Holder", true, true);
            holder.m_IsAsset = p.gameObject.m_IsAsset;
            Transform h = holder.m_Transform;
            h.m_Parent = p;
            // The holder takes the part's slot in the old parent's children, keeping that parent's
            // childCount and order, and holds only the part; Unity adds no object when a parent is
            // read.
            p.m_Children[p.m_Children.IndexOf(this)] = h;
            m_Parent = h;
            h.m_Children.Add(this);
        }

        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }
        /// <summary>On blank art the missing children up to the index are made empty, as Find makes a named one.</summary>
        public Transform GetChild(int index)
        {
            if (gameObject.m_Placeholder && index >= m_Children.Count)
                for (int i = m_Children.Count; i <= index; i++) Find("Child" + i);
            // Past the end on real art the list throws ArgumentOutOfRangeException, where Unity
            // throws a UnityException saying the child is out of bounds.
            return m_Children[index];
        }
        /// <summary>
        /// Enumerates a copy, so children moved during the loop leave it unchanged; Unity's
        /// enumerator reads the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            m_MadeBlank = false;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            if (m_Parent != null) m_Parent.m_Children.Remove(this); else EngineLoop.RemoveRoot(go);
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
                if (go.m_IsAsset && !p.gameObject.m_IsAsset) EngineLoop.IntoScene(this);
            }
            else if (!go.m_IsAsset) EngineLoop.AddRoot(go);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x != 0 ? ws.x / ps.x : ws.x, ps.y != 0 ? ws.y / ps.y : ws.y, ps.z != 0 ? ws.z / ps.z : ws.z);
            }
            bool nowActive = go.activeInHierarchy;
            if (wasActive != nowActive) EngineLoop.Activation(go, nowActive);
        }

        public int GetSiblingIndex() { return m_Parent != null ? m_Parent.m_Children.IndexOf(this) : EngineLoop.RootIndex(gameObject); }
        public void SetSiblingIndex(int index)
        {
            // A root keeps its place here; Unity reorders root objects within their scene.
            if (m_Parent == null) return;
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>Finds a descendant by a path of names joined with '/'; on blank art a missing child is made empty.</summary>
        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_Children)
                    if (c.name == part && !c.gameObject.m_Destroyed) { next = c; break; }
                // Only real art or a destroyed placeholder gives null for a missing name, whereas
                // Unity's Find gives null for any name it lacks.
                if (next == null && t.gameObject.m_Placeholder && !t.gameObject.m_Destroyed)
                {
                    var child = new GameObject(part, true, true);
                    child.m_Transform.m_MadeBlank = true;
                    child.m_Transform.m_Parent = t;
                    t.m_Children.Add(child.m_Transform);
                    if (!t.gameObject.m_IsAsset) EngineLoop.IntoScene(child.m_Transform);
                    next = child.m_Transform;
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string n) { return Find(n); }

        /// <summary>Swaps this Transform for a RectTransform on the same object, as AddComponent&lt;RectTransform&gt; does.</summary>
        internal void BecomeRect()
        {
            var r = new RectTransform();
            r.m_GameObject = m_GameObject;
            r.m_Parent = m_Parent; r.m_Children = m_Children;
            r.m_LocalPosition = m_LocalPosition; r.m_LocalRotation = m_LocalRotation; r.m_LocalScale = m_LocalScale;
            r.m_MadeBlank = m_MadeBlank;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = r;
            foreach (Transform c in m_Children) c.m_Parent = r;
            int i = m_GameObject.m_Components.IndexOf(this);
            m_GameObject.m_Components[i] = r;
            m_GameObject.m_Transform = r;
            m_Destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f), m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
        /// <summary>
        /// Equals the local position whatever the anchors; Unity measures it from the anchor
        /// reference point, agreeing only when that point is the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); } set { localPosition = new Vector3(value.x, value.y, m_LocalPosition.z); } }
        public Vector3 anchoredPosition3D { get { return m_LocalPosition; } set { localPosition = value; } }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set { Vector2 d = value - offsetMin; m_SizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - m_Pivot); }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set { Vector2 d = value - offsetMax; m_SizeDelta += d; anchoredPosition += Vector2.Scale(d, m_Pivot); }
        }
        Vector2 size
        {
            get
            {
                Vector2 parentSize = m_Parent is RectTransform pr ? pr.rect.size : new Vector2(Screen.width, Screen.height);
                return Vector2.Scale(parentSize, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
            }
        }
        public Rect rect { get { Vector2 s = size; return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y); } }
        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin); corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax); corners[3] = new Vector3(r.xMax, r.yMin);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            Matrix4x4 m = localToWorldMatrix;
            for (int i = 0; i < 4; i++) corners[i] = m.MultiplyPoint3x4(corners[i]);
        }
    }
}
