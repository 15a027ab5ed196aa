// Stand-in for UnityEngine.UI.Selectable: interactable (with the CanvasGroups above), the pointer and selection state; nothing is tinted or drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = new Color32(255, 255, 255, 255),
                    highlightedColor = new Color32(245, 245, 245, 255),
                    pressedColor = new Color32(200, 200, 200, 255),
                    selectedColor = new Color32(245, 245, 245, 255),
                    disabledColor = new Color32(200, 200, 200, 128),
                    colorMultiplier = 1f,
                    fadeDuration = 0.1f
                };
            }
        }
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite selectedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        [NonSerialized] private bool m_PointerInside;
        [NonSerialized] private bool m_PointerDown;
        [NonSerialized] private bool m_HasSelection;

        protected Selectable()
        {
        }

        public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }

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

        protected override void OnCanvasGroupChanged()
        {
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDidApplyAnimationProperties()
        {
            DoStateTransition(currentSelectionState, true);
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

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            m_PointerDown = true;
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) m_PointerDown = false;
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            m_PointerInside = true;
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            m_PointerInside = false;
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            m_HasSelection = true;
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            m_HasSelection = false;
        }
    }
}
