/*
 * Scene component holding the list of purchasable VirtualGoods, exposed through static members via
 * the most recently awakened instance. Lookups find goods by SKU or tag, and AssetsList turns the
 * list into product IDs and types for IAP. Purchase history is a space-separated SKU string in
 * PlayerPrefs. BuyCount counts its entries, and BuySum totals their rounded default prices,
 * caching the total until AddBuy clears it. Subscription status is rechecked when IAP finishes
 * loading and when the app resumes.
 */
using System;
using System.Collections.Generic;
using System.Security;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Mimenia.SDK.IAP
{
    public class BankBundles : MonoBehaviour
    {
        private static BankBundles instance;

        [ListDrawerSettings(ListElementLabelName = "ShopTag",
            Expanded = true, ShowPaging = false, NumberOfItemsPerPage = 100)]
        [LabelText("Bundles")]
        public List<VirtualGood> savedList = new List<VirtualGood>();

        /// <summary>
        /// Null until an instance has awakened, so the static lookups below need the component
        /// already in the scene.
        /// </summary>
        public static List<VirtualGood> list => instance == null ? null : instance.savedList;

        static System.Action ya;

        private void Awake()
        {
            instance = this;

            IAPWrapper.OnLoaded += () => { VIP.CheckUnsubscribe(VIP.BoosterType.Subscribtion); };
        }

        public static VirtualGood getBySKU(string pSKU)
        {
            // Returns the first good whose ShopTag matches, or null if none does.
            return list.Find(obj => obj.ShopTag.Equals(pSKU));
        }

        public static VirtualGood getByTag(string pTag)
        {
            return list.Find(obj => obj.Tag.Equals(pTag));
        }

        public static List<Tuple<string, ProductType>> AssetsList()
        {
            var result = new List<Tuple<string, ProductType>>();
            foreach (var vg in list)
            {
                // Goods with the subscription booster map to Subscription; every other good maps
                // to Consumable.
                result.Add(new Tuple<string, ProductType>(vg.ShopTag,
                    vg.Booster == VIP.BoosterType.Subscribtion ? ProductType.Subscription : ProductType.Consumable));
            }

            return result;
        }

        /// <summary>
        /// -1 marks the cached sum as not yet computed.
        /// </summary>
        private static int _buysum = -1;

        /// <summary>
        /// Returns saved count of purchases
        /// </summary>
        public static int BuyCount
        {
            get
            {
                string buyed = Buyed();
                if (string.IsNullOrEmpty(buyed)) return 0;

                // Spaces become commas before splitting, e.g. "a b" counts 2; consecutive spaces
                // leave empty entries that are counted as well.
                buyed = buyed.Trim().Replace(" ", ",");
                return buyed.Split(',').Length;
            }
        }

        public static string Buyed()
        {
            if (PlayerPrefs.HasKey("byed"))
            {
                return PlayerPrefs.GetString("byed");
            }
            else
            {
                return string.Empty;
            }
        }

        public static void AddBuy(string sku)
        {
            // Clears the cache so the next BuySum read includes this purchase.
            _buysum = -1;
            string result;
            if (PlayerPrefs.HasKey("byed"))
            {
                // Repeat purchases of one SKU are appended again, so they count and add to the sum
                // each time.
                result = PlayerPrefs.GetString("byed") + " " + sku;
            }
            else
            {
                result = sku;
            }

            PlayerPrefs.SetString("byed", result);
        }

        public static int BuySum
        {
            get
            {
                if (_buysum < 0)
                {
                    _buysum = 0;
                    string buyed = Buyed();

                    if (!string.IsNullOrEmpty(buyed))
                    {
                        // SKUs missing from the list add nothing; each price is rounded on its
                        // own, e.g. 0.99 and 4.99 give 1 + 5 = 6.
                        string[] list = buyed.Trim().Split(' ');

                        for (int i = 0; i < list.Length; i++)
                        {
                            VirtualGood bundle = getBySKU(list[i]);

                            if (bundle != null)
                            {
                                _buysum += Mathf.RoundToInt(bundle.DefaultPrice);
                            }
                        }
                    }
                }

                return _buysum;
            }
        }

        private void OnApplicationPause(bool _isPaused)
        {
            // Only on resume, and only once an IAPWrapper instance exists.
            if (!_isPaused)
            {
                if (IAPWrapper.Instance != null)
                {
                    VIP.CheckUnsubscribe(VIP.BoosterType.Subscribtion);
                }
            }
        }
    }
}
