/*
 * Describes one shop bundle: its inspector price, UI objects, tag and the list of item contents,
 * each with a count formula and required quests. Price, PriceText and Currency return values set
 * at runtime when present, and fall back to inspector defaults otherwise. GetItems collects up to
 * MaxItems contents whose quests are done, evaluating each count against the current player's
 * stock and level. Purchase hands that list to the player's inventory.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace Mimenia.SDK.IAP
{
	[Serializable]
	public class VirtualGood
	{
		#region Public accessors

		/// <summary>
		/// For example, Tag "pack1" with identifier "app.id" gives "pack1.app.id".
		/// </summary>
		public string ShopTag
        {
            get { return Tag + "." + Config.CurrentBundle.identifier; }
        }
    
		public float DefaultPrice
		{
            get { return price; }
        }

        public float Price
        {
            // priceLoaded starts at -1 to mean "not loaded". Any value of 0 or above, including 0,
            // replaces the default. For example, default 4.99 with loaded 3.49 returns 3.49;
            // setting a negative value brings back the default.
            get { return priceLoaded >= 0 ? priceLoaded : price; }
            set { priceLoaded = value; }
        }

        public string PriceText
        {
            // The fallback uses DefaultPrice, not Price. With price 4.99 and no currency set, it
            // yields "4.99 $" even if a different price was loaded.
            get { return string.IsNullOrEmpty(priceText) ? string.Format("{0} {1}", DefaultPrice, Currency) : priceText;
            }
            set { priceText = value; }
        }

        public string Currency
        {
            get { return string.IsNullOrEmpty(currency) ? "$" : currency;
            }
            set { currency = value; }
        }

        /// <summary>
        /// Marked NonSerialized, so it is never saved, and each new instance starts at true.
        /// </summary>
        [NonSerialized]
        public bool CanPurchase = true;

        public int Amount
        {
            get
            {
                // Only the first content counts, evaluated with the player's current stock and
                // level. An empty bundle gives 0.
                if (BundleContent.Length == 0)
                    return 0;

                return BundleContent[0].GetAmount();
            }
        }

        #endregion //Public accessors
        
        //================================================================
        #region Inspector settings

        [SerializeField]
        [FormerlySerializedAs("_price")]
        private float
            price;

        [Title("UI")]
        [FormerlySerializedAs("page")]
        [Tooltip("Страница, на которой будет отображаться бандл")]
        public string Page;

        [Tooltip("Изображение бандла")]
        public GameObject Image;

        [Tooltip("Стикер для бандла: Hot, Best и т.д.")]
        public GameObject Sticker;

        [FormerlySerializedAs("_tag")]
        public string Tag = string.Empty;

        #endregion

        #region Data

        private float priceLoaded = -1;

        private string priceText = string.Empty;

        private string currency = string.Empty;

        #endregion

        #region Internal types

        /// <summary>
        /// Used by GetItems both as the list's initial capacity and as the limit on how many items
        /// it returns.
        /// </summary>
        [TitleGroup("Item")]
        public int MaxItems = 4;

        [TitleGroup("Item")]
        [ListDrawerSettings(Expanded = true)]
        public Content[] BundleContent = new Content[0];

        [Serializable]
        public class Content
        {
            [Tooltip("L - Уровень игрока.\nC - Количество данных предметов на складе.")]
            public ItemDynamic Item;

            [Tooltip("Квесты, которые необходимо выполнить чтобы данный предмет появился в бандле")]
            [Id(typeof(QuestDatabase))]
            [ListDrawerSettings(ShowItemCount = true, Expanded = true)]
            public int[] QuestsRequired = new int[0];

            public int id
            {
                get { return Item.id; }
            }

            public Item GetItem()
            {
                return new Item(Item.Data, GetAmount());
            }

            public int GetAmount()
            {
                // The count formula gets C, the number of this item the current player already
                // holds, and L, the player's level.
                return Item.Count.EvaluateToInt(new Expression.Arg("C", Player.Current.Items.ItemCount(Item.id)),
                    new Expression.Arg("L", Player.Current.level));
            }

            public bool IsAvailable
            {
                get
                {
                    // Each listed quest id is looked up in QuestDatabase and must be complete. An
                    // empty list means the content is always available.
                    for (int id = QuestsRequired.Length - 1; id >= 0; id--)
                    {
                        if (!(Player.Current.Quests.IsComplete(QuestDatabase.Instance[QuestsRequired[id]])))
                            return false;
                    }

                    return true;
                }
            }
        }
        #endregion //Internal types

        //==========================================================
        #region Public API

        public bool Contains(int _itemId)
        {
            // Matches by item id across all contents, whether or not their quests are complete.
            for (int i = BundleContent.Length - 1; i >= 0; i--)
            {
                if (BundleContent[i].id == _itemId)
                    return true;
            }

            return false;
        }

        public List<Item> GetItems()
        {
            List<Item> items = new List<Item>(MaxItems);
            // ReSharper disable once ForCanBeConvertedToForeach
            for (int i = 0; i < BundleContent.Length; i++)
            {
                Content bundleContent = BundleContent[i];
                if (bundleContent.IsAvailable)
                {
                    items.Add(bundleContent.GetItem());
                    // The loop stops once the count reaches the capacity set from MaxItems. For
                    // example, with 6 contents, MaxItems 4 and the second one locked, it returns
                    // contents 1, 3, 4 and 5.
                    if (items.Count >= items.Capacity)
                        break;
                }
            }

            return items;
        }

        public void Purchase()
        {
            // Availability and counts are evaluated at the moment of the call, so what is granted
            // reflects the player's state at purchase time.
            Player.Current.Items.AddItems(GetItems(), null, StatisticTag.PURCHASE, ProcessMethod.NoCheck, DisplayType.Normal);
        }

        [Tooltip("Апгрейд, применяемый при покупке бандла")]
        [TitleGroup("Item")]
        [PropertyOrder(2)]
        public VIP.BoosterType Booster = VIP.BoosterType.None;
    
        /// <summary>
        /// These obsolete aliases forward to Tag and DefaultPrice, and the compiler warns wherever
        /// they are used.
        /// </summary>
        [Obsolete("Use Tag instead")] public string _tag => Tag;
        [Obsolete("Use Tag instead")] public string tag => Tag;

        [Obsolete("Use DefaultPrice instead")] public float _price => DefaultPrice;

        #endregion //Public API
	}
}
