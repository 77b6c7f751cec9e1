// Engine stand-in: Toggle (a click flips it) and ToggleGroup (at most one on, or exactly one unless allowSwitchOff).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler, IHostView
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>Setting it fires onValueChanged when it changes; in a group, turning it on turns the others off,
        /// and it stays on when it is the group's last one on and the group does not allow switching off.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                bool was = m_IsOn;
                if (was == value) return;
                m_IsOn = value;
                if (m_Group != null && IsActive() && (m_IsOn || (!m_Group.allowSwitchOff && !m_Group.AnyTogglesOn())))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                if (m_IsOn == was) return;
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set { JoinGroup(value, true); }
        }

        void JoinGroup(ToggleGroup newGroup, bool keep)
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
            if (keep) m_Group = newGroup;
            if (newGroup == null || !IsActive()) return;
            newGroup.RegisterToggle(this);
            if (m_IsOn) newGroup.NotifyToggleOn(this);
        }

        protected override void OnEnable() { base.OnEnable(); JoinGroup(m_Group, false); }
        protected override void OnDisable() { JoinGroup(null, false); base.OnDisable(); }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }

        string IHostView.Describe() { return "[Toggle " + (m_IsOn ? "on" : "off") + (IsInteractable() ? "" : " (disabled)") + "]"; }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }

        /// <summary>Turns the group's other toggles off (their onValueChanged fires).</summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in m_Toggles.ToArray())
                if (t != toggle && Member(t)) t.isOn = false;
        }

        public bool AnyTogglesOn() { return m_Toggles.Exists(t => Member(t) && t.isOn); }

        // A copy of a group (Instantiate) starts with the original's list; only toggles that point here count.
        bool Member(Toggle t) { return t != null && t.group == this; }
    }
}
