// Stand-in for UnityEngine.UI.ScrollRect: the normalized position comes from the content's and the viewport's bounds; a changed position raises onValueChanged. There is no dragging.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [SelectionBase]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        [NonSerialized] protected Bounds m_ContentBounds;
        [NonSerialized] private Bounds m_ViewBounds;
        [NonSerialized] private Vector2 m_PrevPosition;
        [NonSerialized] private Bounds m_PrevContentBounds;
        [NonSerialized] private Bounds m_PrevViewBounds;

        protected ScrollRect()
        {
        }

        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        protected RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        public override bool IsActive()
        {
            return base.IsActive() && m_Content != null;
        }

        // Reports a changed position through onValueChanged.
        protected virtual void LateUpdate()
        {
            // Unlike Unity, nothing here moves the content by inertia or elasticity, and no
            // scrollbars are updated; only the change check runs.
            if (m_Content == null) return;
            UpdateBounds();
            if (m_ViewBounds != m_PrevViewBounds || m_ContentBounds != m_PrevContentBounds || m_Content.anchoredPosition != m_PrevPosition)
            {
                m_OnValueChanged.Invoke(normalizedPosition);
                UpdatePrevData();
            }
        }

        protected void UpdatePrevData()
        {
            m_PrevPosition = m_Content == null ? Vector2.zero : m_Content.anchoredPosition;
            m_PrevViewBounds = m_ViewBounds;
            m_PrevContentBounds = m_ContentBounds;
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }

        // 0 with the content's start at the view's start, 1 with its end at the view's end.
        private float GetNormalizedPosition(int axis)
        {
            UpdateBounds();
            float hidden = m_ContentBounds.size[axis] - m_ViewBounds.size[axis];
            if (hidden <= 0.001f) return m_ViewBounds.min[axis] > m_ContentBounds.min[axis] ? 1f : 0f;
            return (m_ViewBounds.min[axis] - m_ContentBounds.min[axis]) / hidden;
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            UpdateBounds();
            float hidden = m_ContentBounds.size[axis] - m_ViewBounds.size[axis];
            if (hidden <= 0f) return;
            Vector2 position = m_Content.anchoredPosition;
            position[axis] += m_ViewBounds.min[axis] - value * hidden - m_ContentBounds.min[axis];
            m_Content.anchoredPosition = position;
            UpdateBounds();
        }

        // In the view's own space.
        protected void UpdateBounds()
        {
            RectTransform view = viewRect;
            m_ViewBounds = new Bounds(view.rect.center, view.rect.size);
            // Unity grows content bounds that are smaller than the view to the view's size; here
            // they keep the content's own corners, so the hidden size can be negative.
            m_ContentBounds = new Bounds();
            if (m_Content == null) return;
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            m_ContentBounds = new Bounds(view.InverseTransformPoint(corners[0]), Vector3.zero);
            for (int i = 1; i < 4; i++)
            {
                m_ContentBounds.Encapsulate(view.InverseTransformPoint(corners[i]));
            }
        }
    }
}
