// Stand-in for UnityEngine.UI.InputField: holds its text (cut to characterLimit), shows it in its Text component and raises onValueChanged on change. There is no keyboard: callers set the text.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard,
            Autocorrected,
            IntegerNumber,
            DecimalNumber,
            Alphanumeric,
            Name,
            EmailAddress,
            Password,
            Pin,
            Custom
        }

        public enum LineType
        {
            SingleLine,
            MultiLineSubmit,
            MultiLineNewline
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        protected Text m_TextComponent;

        [SerializeField]
        protected Graphic m_Placeholder;

        [SerializeField]
        private ContentType m_ContentType = ContentType.Standard;

        [SerializeField]
        private LineType m_LineType = LineType.SingleLine;

        [SerializeField]
        private int m_CharacterLimit;

        [SerializeField]
        private char m_AsteriskChar = '*';

        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        [SerializeField]
        protected string m_Text = string.Empty;

        protected InputField()
        {
        }

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        private void SetText(string value, bool sendCallback)
        {
            if (m_Text == value)
            {
                return;
            }
            if (value == null)
            {
                value = string.Empty;
            }
            if (m_LineType == LineType.SingleLine)
            {
                value = value.Replace("\n", string.Empty).Replace("\t", string.Empty);
            }
            // The character limit is the only filter on the kept characters apart from the newline
            // and tab removal above: IntegerNumber, DecimalNumber, Alphanumeric and the other
            // content types do not restrict what is stored, unlike Unity, whose InputField
            // validates assigned text character by character for those types.
            m_Text = m_CharacterLimit > 0 && value.Length > m_CharacterLimit ? value.Substring(0, m_CharacterLimit) : value;
            UpdateLabel();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Text == null)
            {
                m_Text = string.Empty;
            }
            UpdateLabel();
        }

        /// <summary>Shows the text (masked for passwords and pins) and the placeholder only while the text is empty.</summary>
        protected void UpdateLabel()
        {
            if (m_Placeholder != null)
            {
                m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
            }
            if (m_TextComponent == null)
            {
                return;
            }
            bool masked = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin;
            m_TextComponent.text = masked ? new string(m_AsteriskChar, m_Text.Length) : m_Text;
        }
    }
}
