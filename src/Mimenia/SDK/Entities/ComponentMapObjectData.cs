using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    public class ComponentMapObjectSettings : ComponentSettingsBase
    {
        [Tooltip("Ширина, высота и глубина на карте")]
        public Vector3 Size = Vector3.one;
        public float TentHeight;
        public Sprite EditModeIcon;
        public GameObject Foundation;
        public bool Clickable = true;
        public bool Draggable = true;
        public Vector3 WorldSize;
    } // class ComponentMapObjectSettings

    /// <summary>
    /// The entity on the map: its MapObject and box, whether it can be tapped and dragged, and the select events.
    /// Several owners may block or allow taps at once; the one with the highest priority wins.
    /// </summary>
    public class ComponentMapObjectData : ComponentData<ComponentMapObjectSettings>
    {
        private class ClickableSet
        {
            public object Owner;
            public bool Value;
            public int Priority;
        }

        public MapObject mapObject { get; private set; }
        public bool IsDraggable { get; set; }
        public bool IsSelected { get; private set; }

        /// <summary>
        /// On a tap: each handler gets whether an earlier one took the tap, and returns whether it is taken now.
        /// </summary>
        public event Func<bool, bool> OnSelectFirst;
        /// <summary>
        /// On a tap of the entity while it is selected.
        /// </summary>
        public event Action<bool> OnSelectSecond;

        private readonly List<ClickableSet> clickable = new List<ClickableSet>();

        public Vector3 MapSize
        {
            get { return Settings.Size; }
        }

        public bool IsClickable
        {
            get
            {
                ClickableSet top = null;
                foreach (ClickableSet set in clickable)
                {
                    if (top == null || set.Priority >= top.Priority) top = set;
                }
                return top != null ? top.Value : Settings.Clickable;
            }
        }

        protected override void OnAttach()
        {
            IsDraggable = Settings.Draggable;
            mapObject = Entity.gameObject.AddComponent<MapObject>();
            mapObject.Data = this;
        }

        /// <summary>
        /// The entity's box goes on each new view, where the frames and the tutorial targets look for it, resting on the entity's place.
        /// </summary>
        public void OnViewCreate(GameObject _view)
        {
            BoxCollider box = _view.AddComponent<BoxCollider>();
            box.size = Settings.Size;
            box.center = Vector3.up * (Settings.Size.y * 0.5f);
        }

        public void IsClickableSet(object _owner, bool _value, int _priority = 0)
        {
            IsClickableReset(_owner);
            clickable.Add(new ClickableSet { Owner = _owner, Value = _value, Priority = _priority });
        }

        public void IsClickableReset(object _owner)
        {
            clickable.RemoveAll(c => c.Owner == _owner);
        }

        /// <summary>
        /// A tap: the first handlers may take it; when none does, the entity is selected, and a tap of a
        /// selected entity is its second select.
        /// </summary>
        public void OnObjectSelect()
        {
            if (!IsClickable) return;
            if (IsSelected)
            {
                IsSelected = false;
                if (OnSelectSecond != null) OnSelectSecond(true);
                return;
            }
            bool taken = false;
            if (OnSelectFirst != null)
            {
                foreach (Func<bool, bool> handler in OnSelectFirst.GetInvocationList()) taken = handler(taken);
            }
            IsSelected = !taken;
        }
    } // class ComponentMapObjectData
} // namespace Mimenia.SDK.Entities
