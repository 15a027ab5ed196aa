// Stand-in for UnityEngine.EventSystems.BaseRaycaster: the base of the raycasters, which add what a pointer hits to a list.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }
}
