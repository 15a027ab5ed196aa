// Stand-in for UnityEngine.UI.Scrollbar: a 0..1 value (snapped to numberOfSteps) and a handle size; it raises onValueChanged and moves the handle's anchors.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity, this scrollbar takes no pointer or keyboard input, so only the value setter
    /// and OnEnable change its value.
    /// </summary>
    public class Scrollbar : Selectable
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom
        }

        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private RectTransform m_HandleRect;

        [SerializeField]
        private Direction m_Direction = Direction.LeftToRight;

        [SerializeField]
        private float m_Value;

        [SerializeField]
        private float m_Size = 0.2f;

        [SerializeField]
        private int m_NumberOfSteps;

        [SerializeField]
        private ScrollEvent m_OnValueChanged = new ScrollEvent();

        protected Scrollbar()
        {
        }

        /// <summary>The position, 0..1, snapped to the steps when there are more than one.</summary>
        public float value
        {
            get
            {
                float val = m_Value;
                if (m_NumberOfSteps > 1)
                {
                    val = Mathf.Round(val * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
                }
                return val;
            }
            set { Set(value); }
        }

        public float size
        {
            get { return m_Size; }
            set
            {
                float clamped = Mathf.Clamp01(value);
                if (m_Size == clamped)
                {
                    return;
                }
                m_Size = clamped;
                UpdateVisuals();
            }
        }

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
            UpdateVisuals();
        }

        private void Set(float input, bool sendCallback = true)
        {
            float currentValue = m_Value;
            m_Value = Mathf.Clamp01(input);
            if (currentValue == value)
            {
                return;
            }
            UpdateVisuals();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(value);
            }
        }

        private bool reverseValue
        {
            get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; }
        }

        private int axis
        {
            get { return m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft ? 0 : 1; }
        }

        private void UpdateVisuals()
        {
            if (m_HandleRect == null)
            {
                return;
            }
            Vector2 anchorMin = Vector2.zero;
            Vector2 anchorMax = Vector2.one;
            float movement = Mathf.Clamp01(value) * (1f - size);
            if (reverseValue)
            {
                anchorMin[axis] = 1f - movement - size;
                anchorMax[axis] = 1f - movement;
            }
            else
            {
                anchorMin[axis] = movement;
                anchorMax[axis] = movement + size;
            }
            m_HandleRect.anchorMin = anchorMin;
            m_HandleRect.anchorMax = anchorMax;
        }
    }
}
