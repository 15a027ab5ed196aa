// Stand-in for UnityEngine.UI.Slider: a value clamped to min..max (rounded with wholeNumbers) that raises onValueChanged and moves its fill and handle rects. Value is the overridable form that the game's sliders extend.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity, the slider takes no pointer drags, clicks or keyboard moves; values change
    /// only through its properties and OnEnable.
    /// </summary>
    public class Slider : Selectable
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom
        }

        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        [SerializeField]
        private RectTransform m_FillRect;

        [SerializeField]
        private RectTransform m_HandleRect;

        [SerializeField]
        private Direction m_Direction = Direction.LeftToRight;

        [SerializeField]
        private float m_MinValue;

        [SerializeField]
        private float m_MaxValue = 1f;

        [SerializeField]
        private bool m_WholeNumbers;

        [SerializeField]
        protected float m_Value;

        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        [NonSerialized]
        private Image m_FillImage;

        protected Slider()
        {
        }

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue == value)
                {
                    return;
                }
                m_MinValue = value;
                Set(m_Value);
                UpdateVisuals();
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value)
                {
                    return;
                }
                m_MaxValue = value;
                Set(m_Value);
                UpdateVisuals();
            }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set
            {
                if (m_WholeNumbers == value)
                {
                    return;
                }
                m_WholeNumbers = value;
                Set(m_Value);
                UpdateVisuals();
            }
        }

        /// <summary>
        /// The slider's value. Setting it goes through Value, so a subclass that overrides Value
        /// sees every change.
        /// </summary>
        public virtual float value
        {
            get { return Value; }
            set { Value = value; }
        }

        /// <summary>The value, clamped to min..max; setting it raises onValueChanged when it changes.</summary>
        public virtual float Value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        /// <summary>The value as a part of the min..max range (0 when the range is empty).</summary>
        public float normalizedValue
        {
            get
            {
                if (Mathf.Approximately(minValue, maxValue))
                {
                    return 0f;
                }
                return Mathf.InverseLerp(minValue, maxValue, Value);
            }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateCachedReferences();
            Set(m_Value, false);
            UpdateVisuals();
        }

        private void UpdateCachedReferences()
        {
            // Unity clears a fill rect that is the slider's own transform; here it is kept and
            // cached like any other.
            m_FillImage = m_FillRect != null ? m_FillRect.GetComponent<Image>() : null;
        }

        private float ClampValue(float input)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers)
            {
                newValue = Mathf.Round(newValue);
            }
            return newValue;
        }

        protected virtual void Set(float input, bool sendCallback = true)
        {
            float newValue = ClampValue(input);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            UpdateVisuals();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(newValue);
            }
        }

        private Axis axis
        {
            get { return m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft ? Axis.Horizontal : Axis.Vertical; }
        }

        private bool reverseValue
        {
            get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; }
        }

        /// <summary>
        /// A filled fill image shows the value as fillAmount; otherwise the fill rect's anchors
        /// cover the value's part of the slider. The handle's anchors sit at the value.
        /// </summary>
        private void UpdateVisuals()
        {
            int a = (int)axis;
            // Unity moves the fill and handle only when they have a parent RectTransform; this
            // stub needs just the rect itself.
            if (m_FillRect != null)
            {
                Vector2 anchorMin = Vector2.zero;
                Vector2 anchorMax = Vector2.one;
                if (m_FillImage != null && m_FillImage.type == Image.Type.Filled)
                {
                    m_FillImage.fillAmount = normalizedValue;
                }
                else if (reverseValue)
                {
                    anchorMin[a] = 1f - normalizedValue;
                }
                else
                {
                    anchorMax[a] = normalizedValue;
                }
                m_FillRect.anchorMin = anchorMin;
                m_FillRect.anchorMax = anchorMax;
            }
            if (m_HandleRect != null)
            {
                Vector2 anchorMin = Vector2.zero;
                Vector2 anchorMax = Vector2.one;
                anchorMin[a] = anchorMax[a] = reverseValue ? (1f - normalizedValue) : normalizedValue;
                m_HandleRect.anchorMin = anchorMin;
                m_HandleRect.anchorMax = anchorMax;
            }
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            if (!IsActive())
            {
                return;
            }
            UpdateVisuals();
        }
    }
}
