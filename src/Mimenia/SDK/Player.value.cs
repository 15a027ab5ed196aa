/*
 * Tracks the player's in-app purchases and spending. A registered purchase is stored as Pending,
 * and through CallTimeout its receipt is passed to the Firebase callable "validate". A reply of
 * "1" marks it Valid and adds the bundle's price to crudeLTV. A first other reply moves it to
 * ReEval, and another one makes it NotValid. Receipts still held are sent again after load, after
 * save and on resume, whenever a network is reachable. Spent bank currency is also counted and
 * fed, together with the level, into the spendingPower formula. All of this is saved as JSON under
 * short keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Firebase.Functions;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using JetBrains.Annotations;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Mimenia.SDK
{
    public class PlayerValue : PlayerStored
    {
        #region Public

        public const string NameShort = "ltv";
        public const string NameFull = "Life Time Value";

        #endregion

        #region Public accessors

        public float CrudeLTV
        {
            get { return crudeLTV; }
        }

        public bool isPaying
        {
            // True as soon as any stored purchase is Valid. isCheating below works the same way
            // for NotValid.
            get { return PurchaseList.FindAll(p => p.status == PurchaseStatus.Valid).Count > 0; }
        }

        public bool isCheating
        {
            get { return PurchaseList.FindAll(p => p.status == PurchaseStatus.NotValid).Count > 0; }
        }

        public void RegisterPurchase(PurchaseData _product)
        {
            _product.status = PurchaseStatus.Pending;
            PurchaseList.Add(_product);
            Extensions.CallTimeout(this, () => { Validate(_product); }, 1f);
        }

        private async void Validate(PurchaseData _product)
        {
            // An empty receipt means nothing is sent and the status stays as it is.
            if (string.IsNullOrEmpty(_product.receipt))
            {
                return;
            }

            HttpsCallableReference originPaymentVerification = FirebaseFunctions.DefaultInstance.GetHttpsCallable("validate");
            string result = await originPaymentVerification.CallAsync(_product.receipt)
                .ContinueWith(task => (string) task.Result.Data);

            if (string.IsNullOrEmpty(_product.receipt))
            {
                return;
            }
            // Valid and NotValid both clear the receipt, so CheckOldPurchases stops resending it.
            // ReEval keeps the receipt, so it gets one more try. For example, Pending with reply
            // "0" becomes ReEval, and ReEval with reply "0" becomes NotValid.
            if (result == "1")
            {
                OnPurchaseValidated.Execute(_product.packageId, _product.localizedPrice,
                    _product.isoCurrencyCode);
                _product.status = PurchaseStatus.Valid;
                _product.receipt = string.Empty;
                float price;
                // The price comes from the bundle's Price, so a loaded price wins over the
                // default. A tag with no bundle adds 1.0. For example, a bundle priced 2.99 raises
                // crudeLTV by 2.99.
                VirtualGood bundle = BankBundles.getByTag(_product.packageId);
                if (bundle != null)
                {
                    price = bundle.Price;
                }
                else
                {
                    price = 1.0f;
                }

                crudeLTV += price;
            }
            else if (_product.status == PurchaseStatus.ReEval)
            {
                _product.status = PurchaseStatus.NotValid;
                _product.receipt = string.Empty;
            }
            else
            {
                _product.status = PurchaseStatus.ReEval;
            }

            // Every outcome is saved right away, so status changes and cleared receipts survive a
            // restart.
            Player.Save(true, false);
        }

        private void CheckOldPurchases()
        {
            // When offline nothing is sent, and receipts remain for the next load, save or resume.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return;
            }

            foreach (PurchaseData purchase in PurchaseList)
            {
                PurchaseData purchase1 = purchase;
                if (string.IsNullOrEmpty(purchase1.receipt))
                {
                    continue;
                }

                Validate(purchase1);
            }
        }
        
        /// <summary>
        /// Every non-pending purchase with this tag is counted, including ones that are NotValid or
        /// ReEval.
        /// </summary>
        public int GetBuyCount(string _tag)
        {
            int count = 0;
            foreach (PurchaseData purchase in PurchaseList)
            {
                if (purchase.status == PurchaseStatus.Pending)
                    continue;

                if (purchase.packageId == _tag)
                {
                    count++;
                }
            }

            return count;
        }


        public enum PurchaseStatus
        {
            Pending,
            Valid,
            NotValid,
            ReEval,
        }


        public class PurchaseData
        {
            public string receipt;
            public string transactionId;
            public string packageId;
            public string isoCurrencyCode;
            public float localizedPrice;

            public PurchaseStatus status;

            public PurchaseData(JsonObject data)
            {
                // Reads the short keys written by Serialize. A missing "iso" gives "USD", and a
                // missing "st" gives 0, which is Pending.
                receipt = JSONHelper.Get(data, "r", string.Empty);
                transactionId = JSONHelper.Get(data, "id", string.Empty);
                packageId = JSONHelper.Get(data, "pack", string.Empty);
                isoCurrencyCode = JSONHelper.Get(data, "iso", "USD");
                localizedPrice = JSONHelper.Get(data, "price", 0.0f);
                status = (PurchaseStatus) JSONHelper.Get(data, "st", 0);
            }

            public PurchaseData(string _receipt, string _transactionId, string _packageSKU, string _currency,
                float _price)
            {
                receipt = _receipt;
                transactionId = _transactionId;
                isoCurrencyCode = _currency;
                localizedPrice = _price;
                status = PurchaseStatus.Pending;

                // When the SKU maps to a bundle, its Tag is stored instead of the SKU. That lets
                // GetBuyCount and getByTag look the purchase up by tag.
                VirtualGood bundle = BankBundles.getBySKU(_packageSKU);
                if (bundle != null)
                    packageId = bundle.Tag;
                else
                    packageId = _packageSKU;
            }

            public JsonObject Serialize()
            {
                JsonObject data = new JsonObject();
                // Once a receipt is cleared, the "r" key is left out, so the reloaded entry has an
                // empty receipt and is not sent again.
                if (!string.IsNullOrEmpty(receipt))
                    data.Add("r", receipt);
                data.Add("id", transactionId);
                data.Add("pack", packageId);
                data.Add("iso", isoCurrencyCode);
                data.Add("price", localizedPrice);
                // The status is stored as its enum ordinal, so the order of PurchaseStatus members
                // must stay fixed for saved data to read back correctly.
                data.Add("st", (int) status);
                return data;
            }
        }


        private void Awake()
        {
            PlayerItems.ItemsUpdatedEventGlobal += updateSpending;

            // Receipts are resent after every load and every save, and also on resume through
            // OnApplicationPause.
            Player.OnLoaded += (_p, _b) => { CheckOldPurchases(); };
            Player.OnSaved += _p => { CheckOldPurchases(); };
        }


        private void OnApplicationPause(bool pause)
        {
            if (!pause)
            {
                CheckOldPurchases();
            }
        }

        #endregion //Public accessors

        #region Private

        /// <summary>
        /// Running total of the prices of validated purchases, saved under the "ltv" key.
        /// </summary>
        protected float crudeLTV;

        protected List<PurchaseData> PurchaseList = new List<PurchaseData>();

        #endregion //Private

        //==================================================
        #region Events

        public static Action<string, float, string> OnPurchaseValidated;

        #endregion //Events

        #region Spending power

        private int gemsSpent;

        /// <summary>
        /// Only changes to the bank currency for the current player count, and _count is added
        /// exactly as the event reports it.
        /// </summary>
        private void updateSpending(Player _player, int _id, int _count, StatisticTag _tag)
        {
            if (!_player.IsCurrent() || _id != ItemDatabase.instance.bankCurrency.id)
                return;

            gemsSpent += _count;
        }

        public double spendingPower
        {
            get
            {
                // The formula gets L, the level, and S, the gems spent. Any valid purchase
                // multiplies the result by 5; for example 0.2 becomes 1.0.
                return whaleDefiner.Evaluate(new Expression.Arg("L", Player.Current.level),
                           new Expression.Arg("S", gemsSpent)) * (isPaying ? 5 : 1);
            }
        }

        [SerializeField]
        [Tooltip("Формула, определяющая процент ДНК кашалота у пользователя.")]
        [ExpressionArgument("L", 1d, "Player level")]
        [ExpressionArgument("S", 0d, "Gems spent")]
        Expression
            whaleDefiner;

        #endregion //Spending power

        #region Data proceeding

        public override JsonObject Serialize()
        {
            JsonObject obj = new JsonObject();
            obj.Add(NameShort, crudeLTV);
            obj.Add("gem", gemsSpent);
            if (PurchaseList.Count > 0)
            {
                JsonArray purchaseJson = new JsonArray();
                foreach (PurchaseData purchase in PurchaseList)
                {
                    purchaseJson.Add(purchase.Serialize());
                }

                obj.Add("iaps", purchaseJson);
            }

            return obj;
        }

        public override void Deserialize([CanBeNull] JsonObject _data)
        {
            if (_data == null)
                return;

            crudeLTV = JSONHelper.Get(_data, NameShort, 0.0f);
            // A missing "gem" key defaults to twice the current level, so level 10 gives 20.
            // Player.Current must already be set when this runs.
            gemsSpent = JSONHelper.Get(_data, "gem", Player.Current.level * 2);
            // The stored list is replaced only when "iaps" is present and holds an array. Without
            // it, the existing list is kept as it is.
            if (_data.ContainsKey("iaps"))
            {
                JsonArray purchaseJson = JSONHelper.Get(_data, "iaps", (JsonArray) null);
                if (purchaseJson != null)
                {
                    PurchaseList.Clear();
                    foreach (JsonObject saved in purchaseJson)
                    {
                        PurchaseList.Add(new PurchaseData(saved));
                    }
                }
            }
        }

        #endregion //Data proceeding
    }
}
