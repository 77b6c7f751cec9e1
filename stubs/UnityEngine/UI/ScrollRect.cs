// Engine stand-in: ScrollRect moves its content by drags and by normalized positions, within the view when the
// movement type is not Unrestricted (elastic ends where clamped ends: there is no time-based spring or inertia).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// There is no scroll-wheel handling or scrollbar link here, unlike Unity's ScrollRect, which
    /// implements IScrollHandler and drives its scrollbars.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true, m_Vertical = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        Vector2 m_Velocity;
        Vector2 m_DragStartContent;
        ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content
        {
            // With no content set, this getter falls back to BlankArt's part at Viewport/Content;
            // Unity's getter returns the field, null included.
            get { if (m_Content == null) m_Content = BlankArt.Part<RectTransform>(this, "Viewport/Content"); return m_Content; }
            set { m_Content = value; }
        }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        /// <summary>The content's rect in the view's space, grown to the view's size where it is smaller (as Unity does).</summary>
        Bounds ContentBounds()
        {
            RectTransform view = viewRect;
            if (m_Content == null || view == null) return new Bounds();
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector3 min = view.InverseTransformPoint(corners[0]), max = min;
            for (int i = 1; i < 4; i++)
            {
                Vector3 p = view.InverseTransformPoint(corners[i]);
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            var b = new Bounds();
            b.SetMinMax(min, max);
            Vector3 size = b.size, center = b.center;
            Vector2 viewSize = view.rect.size, pivot = m_Content.pivot;
            for (int a = 0; a < 2; a++)
            {
                float excess = viewSize[a] - size[a];
                if (excess <= 0) continue;
                center[a] -= excess * (pivot[a] - 0.5f);
                size[a] = viewSize[a];
            }
            return new Bounds(center, size);
        }

        float GetNormalized(int axis)
        {
            RectTransform view = viewRect;
            if (m_Content == null || view == null) return 0f;
            Bounds c = ContentBounds();
            Rect v = view.rect;
            float hidden = c.size[axis] - v.size[axis];
            if (hidden <= 0f) return v.min[axis] > c.min[axis] ? 1f : 0f;
            return (v.min[axis] - c.min[axis]) / hidden;
        }

        void SetNormalized(float value, int axis)
        {
            RectTransform view = viewRect;
            if (m_Content == null || view == null) return;
            Bounds c = ContentBounds();
            Rect v = view.rect;
            float hidden = c.size[axis] - v.size[axis];
            float wantMin = v.min[axis] - value * hidden;
            Vector3 local = m_Content.localPosition;
            float moved = local[axis] + wantMin - c.min[axis];
            if (Mathf.Abs(moved - local[axis]) <= 0.01f) return;
            local[axis] = moved;
            m_Content.localPosition = local;
            m_Velocity[axis] = 0f;
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }
        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!m_Horizontal) position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical) position.y = m_Content.anchoredPosition.y;
            if (position == m_Content.anchoredPosition) return;
            m_Content.anchoredPosition = position;
            // onValueChanged fires here at once, as it does in SetNormalized; Unity's ScrollRect
            // fires it from LateUpdate when the view or content bounds have changed.
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        /// <summary>How far the content, moved by delta, must move back to keep the view covered.</summary>
        Vector2 Overshoot(Vector2 delta)
        {
            Bounds c = ContentBounds();
            Rect v = viewRect.rect;
            Vector2 offset = Vector2.zero;
            for (int a = 0; a < 2; a++)
            {
                float min = c.min[a] + delta[a], max = c.max[a] + delta[a];
                if (min > v.min[a]) offset[a] = v.min[a] - min;
                else if (max < v.max[a]) offset[a] = v.max[a] - max;
            }
            return offset;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            m_DragStartContent = m_Content.anchoredPosition;
            m_Velocity = Vector2.zero;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null || viewRect == null) return;
            // The pointer offset is in screen units and is used directly as content units; Unity
            // first maps the pointer into the view's local space, so canvas scale and camera count
            // there.
            Vector2 target = m_DragStartContent + (eventData.position - eventData.pressPosition);
            Vector2 delta = target - m_Content.anchoredPosition;
            if (!m_Horizontal) delta.x = 0;
            if (!m_Vertical) delta.y = 0;
            if (m_MovementType != MovementType.Unrestricted) delta += Overshoot(delta);
            SetContentAnchoredPosition(m_Content.anchoredPosition + delta);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
