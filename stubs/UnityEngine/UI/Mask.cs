// Stand-in for UnityEngine.UI's Mask and RectMask2D: components that hold their settings; nothing is drawn, so nothing is clipped.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public class Mask : UIBehaviour, ICanvasRaycastFilter
    {
        [SerializeField]
        private bool m_ShowMaskGraphic = true;

        [System.NonSerialized]
        private Graphic m_Graphic;

        protected Mask()
        {
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        public bool showMaskGraphic
        {
            get { return m_ShowMaskGraphic; }
            set
            {
                if (m_ShowMaskGraphic == value)
                {
                    return;
                }
                m_ShowMaskGraphic = value;
                if (graphic != null)
                {
                    graphic.SetMaterialDirty();
                }
            }
        }

        public Graphic graphic
        {
            get
            {
                if (m_Graphic == null)
                {
                    m_Graphic = GetComponent<Graphic>();
                }
                return m_Graphic;
            }
        }

        /// <summary>A mask works while it is active and has a graphic to mask with.</summary>
        public virtual bool MaskEnabled()
        {
            return IsActive() && graphic != null;
        }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return true;
        }
    }

    [ExecuteInEditMode]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour, ICanvasRaycastFilter
    {
        protected RectMask2D()
        {
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        /// <summary>The clipping rect, in the mask's own space.</summary>
        public Rect canvasRect
        {
            get { return rectTransform.rect; }
        }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return true;
        }
    }
}
