// Stand-in for UnityEngine.EventSystems.UIBehaviour: the base of every UI component, with Unity's messages as protected virtual methods.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The frame loop finds these messages by reflection, so derived classes that override them
    /// (or hide them) get them called just as in Unity.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>True while the component is enabled on an active object.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        protected virtual void OnValidate()
        {
        }

        protected virtual void OnRectTransformDimensionsChange()
        {
        }

        protected virtual void OnBeforeTransformParentChanged()
        {
        }

        protected virtual void OnTransformParentChanged()
        {
        }

        /// <summary>True once the component was destroyed.</summary>
        public bool IsDestroyed()
        {
            return this == null;
        }
    }
}
