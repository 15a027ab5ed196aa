/*
 * Builds and runs a map entity. Create makes the object from the data's prefab, or an empty object
 * with the chosen behaviour, fills in identity and owner, adds one component data per component of
 * the entity data, runs Init, restores any saved JSON, registers the entity with its
 * PlayerEntities, activates it and builds its view. The view object is a child that can be
 * destroyed and rebuilt apart from the entity, announced through OnEntityVisibility. Serialize and
 * Deserialize walk the same component list, keying each component's JSON by its Name.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.Saves.DataObjects;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// Сущность карты (здание, поле, животное, препятствие): компонент на своём объекте, с объектом вида,
    /// построенным из префаба EntityData, и данными компонентов своей категории.
    /// </summary>
    public partial class EntityBase : MonoBehaviour
    {
        /// <summary>
        /// Plays the states of the view's Animator.
        /// </summary>
        public class EntityAnims
        {
            private readonly EntityBase owner;

            public EntityAnims(EntityBase _owner)
            {
                owner = _owner;
            }

            private Animator Animator
            {
                // Looked up again on every use among the view's children, inactive ones included;
                // null while there is no view.
                get { return owner.GetViewComponentInChildren<Animator>(); }
            }

            public void SwitchToState(string _state)
            {
                Animator animator = Animator;
                // Without an active, enabled animator the state is not played.
                if (animator != null && animator.isActiveAndEnabled) animator.Play(_state);
            }

            /// <summary>
            /// Seconds left of the state that plays now; 0 without an animator.
            /// </summary>
            public float TimeTillAnimationEnd
            {
                get
                {
                    Animator animator = Animator;
                    if (animator == null) return 0f;
                    AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
                    // For example, normalizedTime 0.25 of a 2 second state leaves 1.5 seconds; a
                    // looping state past 1 would go negative, so it is clamped to 0.
                    return Mathf.Max(0f, (1f - info.normalizedTime) * info.length);
                }
            }
        }

        public static event Action<EntityBase> OnEntityCreate;
        /// <summary>
        /// The entity and whether it went as part of clearing the whole map.
        /// </summary>
        public static event Action<EntityBase, bool> OnEntityDestroy;
        public static event Action<EntityView, bool> OnEntityVisibility;
        public event Action<EntityBase, EntityState> OnStateChangedEvent;

        public int ID { get; private set; }
        public EntityData EntityData { get; private set; }
        public Player Player { get; private set; }
        public PlayerEntities Controller { get; private set; }
        public EntityDefaults Defaults { get; private set; }
        public bool IsTemporary { get; protected set; }
        public GameObject ViewGameObject { get; private set; }

        public bool IsDefault
        {
            get { return Defaults != null; }
        }

        private EntityState state = EntityState.NONE;
        protected readonly List<iComponentData> data = new List<iComponentData>();
        private EntityAnims animations;

        protected EntityAnims anims
        {
            // Made on first use.
            get { return animations ?? (animations = new EntityAnims(this)); }
        }

        /// <summary>
        /// Setting a state asks OnStateChanged first, which may keep another one.
        /// </summary>
        public EntityState CurrentEntityState
        {
            get { return state; }
            set { StateChange(value); }
        }

        protected void StateChange(EntityState _newState)
        {
            // The state kept is whatever the override returns, and the event reports that kept
            // state.
            state = OnStateChanged(_newState);
            if (OnStateChangedEvent != null) OnStateChangedEvent(this, state);
        }

        protected virtual EntityState OnStateChanged(EntityState _newState)
        {
            return _newState;
        }

        /// <summary>
        /// Creates an entity of the data's behaviour at a position, for the given entities (the active
        /// player's when none), restored from saved data when given.
        /// </summary>
        public static EntityBase Create(EntityData _data, Vector3 _position, JsonObject _saved = null, PlayerEntities entities = null, EntityDefaults _defaults = null, Type _behaviour = null)
        {
            if (entities == null) entities = Player.Active.Entities;
            GameObject go = _data.Prefab != null ? Instantiate(_data.Prefab) : new GameObject(_data.name);
            // Kept inactive during setup, so Start and Update on its components wait for
            // SetActive(true) below, after data, Init and saved state are in place.
            go.SetActive(false);
            go.transform.SetParent(entities.transform, false);
            go.transform.position = _position;
            // With a prefab the behaviour must already be on it; _behaviour is used only without a
            // prefab.
            EntityBase entity = _data.Prefab != null ? go.GetComponent<EntityBase>() : (EntityBase)go.AddComponent(_behaviour ?? _data.GetBehaviour());
            entity.EntityData = _data;
            entity.Player = entities.Player;
            entity.Controller = entities;
            entity.Defaults = _defaults;
            // The defaults' ID comes first, then the saved "eId"; a new entity with neither gets
            // -1 and so a fresh ID from NextId below.
            entity.ID = _defaults != null ? _defaults.ID : JSONHelper.Get(_saved, "eId", -1);
            if (entity.ID < 0) entity.ID = entities.NextId();
            // Serialize and Deserialize walk the data in this order.
            foreach (iComponent component in _data.Components())
            {
                entity.data.Add(component.CreateData(entity));
            }
            // Init runs before the saved data is read, so saved values win: the BUILD state set in
            // EntityBuilder.Init is replaced by a saved "s".
            entity.Init();
            if (_saved != null) entity.Deserialize(_saved);
            entities.Add(entity);
            go.SetActive(true);
            // The view is built after the entity is registered and active; OnEntityCreate comes
            // last, once the view exists.
            entity.ViewObjectCreate();
            if (OnEntityCreate != null) OnEntityCreate(entity);
            return entity;
        }

        protected virtual void Init()
        {
        }

        public virtual void Start()
        {
        }

        public T GetData<T>() where T : class, iComponentData
        {
            foreach (iComponentData item in data)
            {
                // The first data in list order that is a T wins.
                T found = item as T;
                if (found != null) return found;
            }
            return null;
        }

        public T GetSettings<T>() where T : ComponentSettingsBase
        {
            return EntityData.GetSettings<T>();
        }

        public T GetViewComponent<T>() where T : class
        {
            return ViewGameObject != null ? ViewGameObject.GetComponent<T>() : null;
        }

        public T GetViewComponentInChildren<T>() where T : class
        {
            return ViewGameObject != null ? ViewGameObject.GetComponentInChildren<T>(true) : null;
        }

        // The view object
        public Transform ViewObjectTransform
        {
            // Falls back to the entity's own transform while there is no view.
            get { return ViewGameObject != null ? ViewGameObject.transform : transform; }
        }

        /// <summary>
        /// The entity's place on the map.
        /// </summary>
        public Vector3 ViewObjectPosition
        {
            // The entity's own transform, not the view's; the view is parented under it and moves
            // along.
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Vector3 ViewObjectWorldPosition
        {
            get { return ViewObjectTransform.position; }
            set { ViewObjectTransform.position = value; }
        }

        protected virtual GameObject ViewObjectInstantiate(EntityData _entity)
        {
            return _entity.View != null ? Instantiate(_entity.View, transform, false) : new GameObject(_entity.name + " view");
        }

        public void ViewObjectCreate()
        {
            // A second call does nothing while a view exists.
            if (ViewGameObject != null) return;
            GameObject view = ViewObjectInstantiate(EntityData);
            // An override may return null, leaving the entity without a view.
            if (view == null) return;
            view.transform.SetParent(transform, false);
            ViewGameObject = view;
            // The map box goes on the view before the view parts get their Init.
            ComponentMapObjectData map = GetData<ComponentMapObjectData>();
            if (map != null) map.OnViewCreate(view);
            // Inactive children are included.
            foreach (IEntityView part in view.GetComponentsInChildren<IEntityView>(true))
            {
                part.Init(this, EntityData);
            }
            // OnViewEnable runs after all view parts have their Init.
            OnViewEnable();
            EntityView entityView = view.GetComponent<EntityView>();
            if (entityView != null && OnEntityVisibility != null) OnEntityVisibility(entityView, true);
        }

        public void ViewObjectDestroy()
        {
            if (ViewGameObject == null) return;
            OnViewDisable();
            EntityView entityView = ViewGameObject.GetComponent<EntityView>();
            if (entityView != null && OnEntityVisibility != null) OnEntityVisibility(entityView, false);
            // Unity destroys the object at the end of the frame; the reference is cleared now so a
            // later ViewObjectCreate builds a fresh view.
            UnityEngine.Object.Destroy(ViewGameObject);
            ViewGameObject = null;
        }

        protected virtual void OnViewEnable()
        {
        }

        protected virtual void OnViewDisable()
        {
        }

        public void DestroySelf()
        {
            Destroy(false, true);
        }

        /// <summary>
        /// Takes the entity off the map: _isClearing when the whole map is cleared (on load), _removeViewObject to drop the view too.
        /// </summary>
        public virtual void Destroy(bool _isClearing = false, bool _removeViewObject = true)
        {
            // With _removeViewObject false the view, being a child, still goes with the entity's
            // object, but OnViewDisable and the visibility event are skipped.
            if (_removeViewObject) ViewObjectDestroy();
            // The entity leaves the controller before OnEntityDestroy fires.
            Controller.Remove(this, _isClearing);
            if (OnEntityDestroy != null) OnEntityDestroy(this, _isClearing);
            UnityEngine.Object.Destroy(gameObject);
        }

        /// <summary>
        /// What is saved of the entity; null saves nothing (a temporary entity, an untouched default).
        /// </summary>
        public virtual JsonObject Serialize()
        {
            // Temporary entities such as area animals are rebuilt after load, not saved.
            if (IsTemporary) return null;
            Vector3 p = ViewObjectPosition;
            // "eId" the ID, "d" the entity data id, "p" the position as x, y, z, "s" the state as
            // an int.
            JsonObject json = new JsonObject { { "eId", ID }, { "d", EntityData.id }, { "p", new JsonArray { p.x, p.y, p.z } }, { "s", (int)state } };
            foreach (iComponentData item in data)
            {
                JsonObject saved = item.Serialize();
                // Components with nothing to keep are left out; each key is the component's Name,
                // such as "JOBS" for the job queue.
                if (saved != null) json.Add(item.Name, saved);
            }
            return json;
        }

        public virtual void Deserialize(JsonObject _data)
        {
            JsonArray p = JSONHelper.Get(_data, "p", (JsonArray)null);
            // Without "p" the entity keeps the position it was created at.
            if (p != null) ViewObjectPosition = new Vector3(p[0].Cast<float>(), p[1].Cast<float>(), p[2].Cast<float>());
            // Set straight on the field, so OnStateChanged and OnStateChangedEvent are not called;
            // without "s" the current state stays.
            state = (EntityState)JSONHelper.Get(_data, "s", (int)state);
            foreach (iComponentData item in data)
            {
                // A component whose key is missing gets null.
                item.Deserialize(JSONHelper.Get(_data, item.Name, (JsonObject)null));
            }
        }
    } // class EntityBase
} // namespace Mimenia.SDK.Entities
