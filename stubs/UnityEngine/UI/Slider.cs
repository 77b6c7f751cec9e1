// Engine stand-in: Slider keeps a value clamped to its range (whole numbers when asked) and fires onValueChanged.
using System.Globalization;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IHostInput, IHostView
    {
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>Setting it (clamped, rounded for whole numbers) fires onValueChanged when it changes.</summary>
        public virtual float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value); } }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }

        /// <summary>The host sets the value by typing a number, as dragging the handle there does.</summary>
        void IHostInput.Enter(string typed)
        {
            float v;
            if (IsActive() && IsInteractable() && float.TryParse(typed, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) value = v;
        }

        string IHostView.Describe() { return "[Slider " + value.ToString(CultureInfo.InvariantCulture) + (IsInteractable() ? "" : " (disabled)") + "]"; }
    }
}
