using System;
using System.Collections;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// Препятствие на карте (мусор, пень, камень). Тап, когда у игрока есть нужный предмет, забирает
    /// предмет и одну жизнь; последняя жизнь платит дроп, а после анимаций сбора убирает препятствие
    /// (AutoDestroy).
    /// </summary>
    public class EntityCollectable : EntityBase
    {
        /// <summary>
        /// The last life of an obstacle was taken.
        /// </summary>
        public static event Action<EntityCollectable> OnCollected;

        protected static Func<EntityCollectable, IEnumerator> onCollectAnimation;

        /// <summary>
        /// Animations of a taken life, played one after another; a handler returns null to play none.
        /// </summary>
        public static event Func<EntityCollectable, IEnumerator> OnCollectAnimation
        {
            add { onCollectAnimation += value; }
            remove { onCollectAnimation -= value; }
        }

        /// <summary>
        /// The animations of a taken life have ended.
        /// </summary>
        public event Action OnCollecAnimationComplete;

        [SerializeField, Tooltip("Число жизней")]
        private byte livesMax = 1;

        [SerializeField, Id(typeof(ItemDatabase))]
        private int itemRequired = -1;

        [Tooltip("Что выпадает, когда снята последняя жизнь")]
        public DropSetting Drop = new DropSetting();

        public byte Lives { get; protected set; }
        public byte LivesMax { get; protected set; }
        public bool AutoDestroy { get; protected set; }

        /// <summary>
        /// The item that a tap takes with a life; null when a tap needs none.
        /// </summary>
        public virtual ItemData ItemRequired
        {
            get { return ItemDatabase.instance[itemRequired]; }
        }

        protected override void Init()
        {
            LivesMax = livesMax;
            Lives = LivesMax;
            AutoDestroy = true;
            GetData<ComponentMapObjectData>().OnSelectFirst += OnTap;
        }

        /// <summary>
        /// A tap not taken yet takes the required item and a life; without the item it is left to the selection.
        /// </summary>
        protected virtual bool OnTap(bool _taken)
        {
            if (_taken || Lives <= 0)
                return _taken;

            ItemData item = ItemRequired;
            if (item != null && !Player.Items.RemoveItem(item.id, 1, gameObject, StatisticTag.NONE))
                return false;

            Lives--;
            CollectLivesChange();
            return true;
        }

        /// <summary>
        /// A life was taken: the last one pays the drop; the collect animations play, then the view
        /// follows and an emptied obstacle goes.
        /// </summary>
        protected virtual void CollectLivesChange()
        {
            if (Lives <= 0)
            {
                PayDrop();
                OnCollected.Execute(this);
            }
            StartCoroutine(PlayCollectAnimation());
        }

        private IEnumerator PlayCollectAnimation()
        {
            if (onCollectAnimation != null)
            {
                foreach (Func<EntityCollectable, IEnumerator> handler in onCollectAnimation.GetInvocationList())
                {
                    IEnumerator animation = handler(this);
                    if (animation != null) yield return StartCoroutine(animation);
                }
            }
            OnCollecAnimationComplete.Execute();
            if (Lives <= 0 && AutoDestroy) DestroySelf();
        }

        /// <summary>
        /// One random item of the drop, with its chance (always, unless the drop has its own).
        /// </summary>
        private void PayDrop()
        {
            Drop.Init(100);
            if (UnityEngine.Random.Range(0, 100) >= Drop.Chance) return;
            Item item = Drop.GetRandomItem();
            if (item != null) Player.Items.AddItem(item.id, item.Count, gameObject, StatisticTag.Reward, ProcessMethod.NoCheck, DisplayType.Drop);
        }

        public override JsonObject Serialize()
        {
            JsonObject json = base.Serialize();
            if (json != null) json.Add("lv", Lives);
            return json;
        }

        public override void Deserialize(JsonObject _data)
        {
            base.Deserialize(_data);
            Lives = JSONHelper.Get(_data, "lv", Lives);
        }
    } // class EntityCollectable
} // namespace Mimenia.SDK.Entities
