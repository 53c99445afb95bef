// Stand-in for the engine's UI: InputField (text within the character limit, shown on its text component; onValueChanged, onEndEdit).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, ISubmitHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] private ContentType m_ContentType;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        private bool m_Focused;

        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; Show(); } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; Show(); } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public string text
        {
            get { return m_Text; }
            set { Set(value, true); }
        }

        private void Set(string input, bool sendCallback)
        {
            // Unlike Unity, the text is not filtered by the content type's character rules or line
            // type; only the character limit trims it.
            string v = input ?? string.Empty;
            if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit)
            {
                v = v.Substring(0, m_CharacterLimit);
            }
            if (v == m_Text)
            {
                return;
            }
            m_Text = v;
            Show();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        // The text component shows the text (masked for passwords); the placeholder shows while it is empty.
        private void Show()
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin ? new string('*', m_Text.Length) : m_Text;
            }
            if (m_Placeholder != null)
            {
                m_Placeholder.enabled = m_Text.Length == 0;
            }
        }

        /// <summary>
        /// This only marks the field focused; Unity defers activation to its next update and there
        /// sets up the caret, selection and keyboard.
        /// </summary>
        public void ActivateInputField()
        {
            m_Focused = true;
        }

        public void DeactivateInputField()
        {
            if (m_Focused)
            {
                m_Focused = false;
                m_OnEndEdit.Invoke(m_Text);
            }
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable() && !m_Focused)
            {
                ActivateInputField();
            }
        }
    }
}
