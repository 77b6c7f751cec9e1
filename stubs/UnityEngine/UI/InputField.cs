// Engine stand-in: InputField keeps its text; the host's typing goes through onValidateInput and the character
// limit, then onValueChanged and onEndEdit fire.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IHostInput, IHostView
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] protected string m_Text = "";
        [SerializeField] int m_CharacterLimit;
        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        SubmitEvent m_OnEndEdit = new SubmitEvent();
        OnValidateInput m_OnValidateInput;

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        /// <summary>Called for each typed character (not for text set by a script); returning '\0' drops it.</summary>
        public OnValidateInput onValidateInput { get { return m_OnValidateInput; } set { m_OnValidateInput = value; } }
        public Graphic placeholder
        {
            get { if (m_Placeholder == null) m_Placeholder = BlankArt.Part<Text>(this, "Placeholder"); return m_Placeholder; }
            set { m_Placeholder = value; UpdateLabel(); }
        }

        /// <summary>Setting it (cut to the character limit) fires onValueChanged when it changes.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                if (value == null) value = "";
                if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
                if (m_Text == value) return;
                m_Text = value;
                UpdateLabel();
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        void UpdateLabel()
        {
            if (m_TextComponent != null) m_TextComponent.text = m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = m_Text.Length == 0;
        }

        /// <summary>Typing replaces the whole text: each character is validated and kept within the limit.</summary>
        void IHostInput.Enter(string typed)
        {
            if (!IsActive() || !IsInteractable()) return;
            string result = "";
            foreach (char ch in typed ?? "")
            {
                if (m_CharacterLimit > 0 && result.Length >= m_CharacterLimit) break;
                char c = m_OnValidateInput != null ? m_OnValidateInput(result, result.Length, ch) : ch;
                if (c != '\0') result += c;
            }
            text = result;
            m_OnEndEdit.Invoke(m_Text);
        }

        string IHostView.Describe() { return "[InputField \"" + m_Text.Replace("\n", "\\n") + "\"" + (IsInteractable() ? "" : " (disabled)") + "]"; }
    }
}
