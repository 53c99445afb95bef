// Stand-in for TextMeshPro: TMP_InputField (text within the character limit, shown on its text component; its string events run).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, ISubmitHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }

        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        /// <summary>
        /// Only Password and Pin change what is shown, as stars. TextMeshPro also checks typed
        /// characters against the content type, but this stub takes no typed characters at all.
        /// </summary>
        [SerializeField] protected ContentType m_ContentType;
        [SerializeField] protected InputType m_InputType;
        [SerializeField] protected int m_CharacterLimit;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();
        [SerializeField] private SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] private SelectionEvent m_OnDeselect = new SelectionEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        private bool m_Focused;

        public TMP_Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; Show(); } }
        public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = Math.Max(0, value); Set(m_Text, true); } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public string text
        {
            get { return m_Text; }
            set { Set(value, true); }
        }

        private void Set(string input, bool sendCallback)
        {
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
            bool hidden = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin || m_InputType == InputType.Password;
            if (m_TextComponent != null)
            {
                m_TextComponent.text = hidden ? new string('*', m_Text.Length) : m_Text;
            }
            if (m_Placeholder != null)
            {
                m_Placeholder.enabled = m_Text.Length == 0;
            }
        }

        /// <summary>
        /// Here activation only marks the field focused and fires the select event. Unlike
        /// TextMeshPro, no caret or on-screen keyboard appears and no keystrokes are read, so text
        /// changes only through the text setter.
        /// </summary>
        public void ActivateInputField()
        {
            if (!m_Focused)
            {
                m_Focused = true;
                m_OnSelect.Invoke(m_Text);
            }
        }

        public void DeactivateInputField()
        {
            if (m_Focused)
            {
                m_Focused = false;
                m_OnEndEdit.Invoke(m_Text);
                m_OnDeselect.Invoke(m_Text);
            }
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        // Submitting a focused field ends the edit and submits its text; an unfocused one takes the focus.
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            if (m_Focused)
            {
                m_OnSubmit.Invoke(m_Text);
                DeactivateInputField();
            }
            else
            {
                ActivateInputField();
            }
        }
    }
}
