// Stand-in for UnityEngine.UI.GraphicRaycaster: the raycaster of a Canvas. Nothing is drawn, so its own raycast hits nothing; subclasses may add results of their own.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {

        [System.NonSerialized]
        private Canvas m_Canvas;

        protected GraphicRaycaster()
        {
        }

        private Canvas canvas
        {
            get
            {
                if (m_Canvas == null)
                {
                    m_Canvas = GetComponent<Canvas>();
                }
                return m_Canvas;
            }
        }

        /// <summary>An overlay canvas sorts by its sorting order.</summary>
        public override int sortOrderPriority
        {
            get
            {
                if (canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                {
                    return canvas.sortingOrder;
                }
                return base.sortOrderPriority;
            }
        }

        public override int renderOrderPriority
        {
            get
            {
                if (canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                {
                    return canvas.rootCanvas.renderOrder;
                }
                return base.renderOrderPriority;
            }
        }

        /// <summary>No camera for an overlay canvas; otherwise the canvas's camera, or the main camera.</summary>
        public override Camera eventCamera
        {
            get
            {
                if (canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay
                    || (canvas.renderMode == RenderMode.ScreenSpaceCamera && canvas.worldCamera == null))
                {
                    return null;
                }
                return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
            }
        }

        /// <summary>Nothing is drawn, so no graphic is hit: the list is left as it is.</summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }
}
