/*
 * An entity that switches between producing and idle when IsActive is set. The state change
 * chooses the animation and the clickability on the map object. Init must run before any state
 * change, because both the state handler and the tap handler use the map object it fetches.
 * Tapping an active entity passes the click to ClickerManager, and the entity goes idle if the
 * manager accepts it.
 */
using com.ootii.Cameras;
using LazyStreamers;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    public class EntityClicker : EntityGarbage
    {
        public bool IsAvailable;
                #region DISPOSE
        private bool isActive;
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                // StateChange runs on every assignment, even when the value is unchanged: true
                // gives PRODUCE and false gives IDLE.
                StateChange(value ? EntityState.PRODUCE : EntityState.IDLE);
            }
        }
        #endregion

        private ComponentMapObjectData map;

        protected override void Init()
        {
            base.Init();
            map = this.GetData<ComponentMapObjectData>();
            map.OnSelectFirst += OnTap;
            IsAvailable = true;
        }
        bool OnTap(bool _b)
        {
            if (IsActive)
            {
                if (ClickerManager.Instance.DoClick(this))
                {
                    IsActive = false;
                }
                // The tap is reported as handled whenever the entity is active, even if DoClick
                // rejects it.
                return true;
            }
            return false;
        }
        #region STATE
        protected override EntityState OnStateChanged(EntityState _newState)
        {
            switch (_newState)
            {
                // The default enum value is handled like IDLE.
                case default(EntityState):
                case EntityState.IDLE:
                    // Plays "idle" when the current state differs from the new one and "harvest"
                    // when it is the same.
                    anims.SwitchToState(CurrentEntityState != _newState ? "idle" : "harvest");
                    map.IsClickableSet(this, false, 0);
                    break;
                default:
                    // Every other state counts as producing: it becomes clickable with the value
                    // 15, and plays "grow" or "ready" by the same comparison as above.
                    anims.SwitchToState(CurrentEntityState != _newState ? "grow" : "ready");
                    map.IsClickableSet(this, true, 15);
                    break;
            }
            return _newState;
        }
        #endregion

        protected override void OnViewEnable()
        {
        }
        public override JsonObject Serialize()
        {
            return null;
        }
    }
}
