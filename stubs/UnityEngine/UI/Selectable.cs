// Stand-in for UnityEngine.UI.Selectable: interactable (with the CanvasGroups above), the pointer and selection state; nothing is tinted or drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{

    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    public class Selectable : UIBehaviour
    {

        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        [NonSerialized] private bool m_PointerInside;
        [NonSerialized] private bool m_PointerDown;
        [NonSerialized] private bool m_HasSelection;

        protected Selectable()
        {
        }

        public virtual bool IsInteractable()
        {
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

        protected override void Awake()
        {
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_PointerDown = false;
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable()
        {
            InstantClearState();
            base.OnDisable();
        }

        protected SelectionState currentSelectionState
        {
            get
            {
                return !IsInteractable() ? SelectionState.Disabled : m_PointerDown ? SelectionState.Pressed : m_HasSelection ? SelectionState.Selected : m_PointerInside ? SelectionState.Highlighted : SelectionState.Normal;
            }
        }

        protected virtual void InstantClearState()
        {
            m_PointerInside = false;
            m_PointerDown = false;
            m_HasSelection = false;
        }

        // Where Unity tints or swaps sprites; the handlers here only keep the state.
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
        }
    }
}
