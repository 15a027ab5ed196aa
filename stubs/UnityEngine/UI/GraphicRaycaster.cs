// Stand-in for UnityEngine.UI.GraphicRaycaster: the raycaster of a Canvas. Nothing is drawn, so its own raycast hits nothing; subclasses may add results of their own.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {

        protected GraphicRaycaster()
        {
        }

        /// <summary>Nothing is drawn, so no graphic is hit: the list is left as it is.</summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }
}
