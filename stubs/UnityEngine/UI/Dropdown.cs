// Engine stand-in: Dropdown keeps its options and chosen value and shows the choice in its caption. The list is
// never opened; the host picks an option by typing its text or index.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable, IPointerClickHandler, IHostInput, IHostView
    {
        [System.Serializable]
        public class OptionData
        {
            string m_Text;
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public string text { get { return m_Text; } set { m_Text = value; } }
        }

        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] Text m_CaptionText;
        [SerializeField] int m_Value;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        DropdownEvent m_OnValueChanged = new DropdownEvent();

        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Text captionText
        {
            get { if (m_CaptionText == null) m_CaptionText = BlankArt.Part<Text>(this, "Label"); return m_CaptionText; }
            set { m_CaptionText = value; RefreshShownValue(); }
        }
        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); }
        }

        /// <summary>Setting it (clamped to the options) fires onValueChanged when it changes; with no options it stays.</summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            OptionData shown = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
            Text caption = captionText;
            if (caption != null) caption.text = shown != null && shown.text != null ? shown.text : "";
        }

        public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }

        /// <summary>Takes the click (the option list is not shown).</summary>
        public virtual void OnPointerClick(PointerEventData eventData) { }

        /// <summary>Picks the option with this text (else, case aside, else by index), as choosing it in the list does.</summary>
        void IHostInput.Enter(string typed)
        {
            if (!IsActive() || !IsInteractable() || typed == null) return;
            int pick = m_Options.FindIndex(o => o.text == typed);
            if (pick < 0) pick = m_Options.FindIndex(o => string.Equals(o.text, typed, System.StringComparison.OrdinalIgnoreCase));
            int index;
            if (pick < 0 && int.TryParse(typed.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out index)) pick = index;
            // On blank art the option list (which the art holds) is missing: it is made from what shows, the
            // caption's text at the current value, then the typed option, which is picked.
            if (pick < 0 && m_Options.Count == 0 && gameObject.m_Placeholder)
            {
                Text caption = captionText;
                for (int i = 0; i <= m_Value; i++) m_Options.Add(new OptionData(i == m_Value && caption != null ? caption.text : ""));
                m_Options.Add(new OptionData(typed));
                pick = m_Options.Count - 1;
            }
            if (pick >= 0 && pick < m_Options.Count) value = pick;
        }

        string IHostView.Describe()
        {
            string caption = m_CaptionText != null ? m_CaptionText.text : (m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text : "");
            return "[Dropdown \"" + caption + "\" " + m_Options.Count + " options" + (IsInteractable() ? "" : " (disabled)") + "]";
        }
    }
}
