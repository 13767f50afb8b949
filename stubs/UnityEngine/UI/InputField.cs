// Stand-in for the Unity engine (UnityEngine.UI): InputField. There is no keyboard: the text is set by
// scripts or the host; setting it updates the text component and raises onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        protected InputField() { }

        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_Text == v) return;
                m_Text = v;
                UpdateLabel();
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        protected override void OnEnable() { base.OnEnable(); UpdateLabel(); }

        /// <summary>The label shows the text.</summary>
        void UpdateLabel()
        {
            if (m_TextComponent != null) m_TextComponent.text = m_Text;
        }
    }
}
