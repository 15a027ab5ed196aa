// Stand-in for UnityEngine.UI.Selectable: interactable (with the CanvasGroups above); nothing is tinted or drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        protected Selectable()
        {
        }

        public virtual bool IsInteractable()
        {
            // Walks the groups on each call; Unity caches this when a CanvasGroup changes.
            for (Transform t = transform; t != null && m_Interactable; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable) return false;
                    if (group.enabled && group.ignoreParentGroups) return true;
                }
            }
            return m_Interactable;
        }
    }
}
