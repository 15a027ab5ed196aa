/*
 * Connects the game's shop to Unity IAP. Start registers every bundle from BankBundles with the
 * store. When the store answers, OnInitialized keeps the controller, makes this object the
 * Instance, copies the store's localized prices onto the matching bundles and runs any pending
 * callbacks. ProcessPurchase passes each completed purchase on to the player's items, lifetime
 * value and bundle counts. The subscription queries read the receipt of a subscription product,
 * and like Buy they use the controller that only OnInitialized sets.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Mimenia.SDK.IAP
{
    /// <summary>
    /// Магазин игры поверх UnityEngine.Purchasing: регистрирует бандлы BankBundles, выдаёт
    /// оплаченные покупки и отвечает о подписках.
    /// </summary>
    public class IAPUnityWrapper : IAPWrapper, IStoreListener
    {
        private IStoreController controller;
        /// <summary>
        /// Set by ReInitWrapper and run at most once, after the next successful initialization; a
        /// failed initialization leaves it waiting.
        /// </summary>
        private Action onInitialized;

        /// <summary>
        /// Start, not Awake: the bundle list is there once BankBundles has woken.
        /// </summary>
        private void Start()
        {
            Init();
        }

        private void Init()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var asset in BankBundles.AssetsList())
            {
                // Each asset pairs a product id with its product type, in the form AddProduct
                // takes them.
                builder.AddProduct(asset.Item1, asset.Item2);
            }

            // Returns at once; the store answers later through OnInitialized or OnInitializeFailed
            // on this object.
            UnityPurchasing.Initialize(this, builder);
        }

        public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
        {
            controller = _controller;
            Instance = this;

            // Prices as the store sells them.
            foreach (var product in controller.products.all)
            {
                // Store products with no bundle are skipped, and a bundle the store did not return
                // keeps the price it had.
                var good = BankBundles.getBySKU(product.definition.id);
                if (good == null) continue;
                good.Price = (float) product.metadata.localizedPrice;
                good.PriceText = product.metadata.localizedPriceString;
                good.Currency = product.metadata.isoCurrencyCode;
            }

            // The field is cleared before the call, so if the callback calls ReInitWrapper, the
            // new callback it stores is not wiped afterwards.
            var call = onInitialized;
            onInitialized = null;
            call.Execute();
            OnLoaded.Execute();
        }

        public void OnInitializeFailed(InitializationFailureReason _error)
        {
            Debug.LogError("Store initialization failed: " + _error);
        }

        /// <summary>
        /// A paid purchase: the bundle is given, counted and sent to the receipt check.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _e)
        {
            var product = _e.purchasedProduct;
            var sku = product.definition.id;

            PlayerItems.Purchase(sku);
            Player.Current.LifeTimeValue.RegisterPurchase(new PlayerValue.PurchaseData(product.receipt,
                product.transactionID, sku, product.metadata.isoCurrencyCode, (float) product.metadata.localizedPrice));
            BankBundles.AddBuy(sku);

            // Complete tells the store the purchase is finished, so it is not handed to
            // ProcessPurchase again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product _product, PurchaseFailureReason _reason)
        {
            Debug.Log("Purchase failed: " + (_product == null ? "?" : _product.definition.id) + " " + _reason);
        }

        public override void Buy(string _bundle)
        {
            controller.InitiatePurchase(_bundle);
        }

        /// <summary>
        /// Seconds left of the subscription; -1 when it was not bought.
        /// </summary>
        public override long RemainingSubTime(string _bundle)
        {
            var info = GetInfo(_bundle);
            // The cast drops any fraction: 90.7 seconds left gives 90.
            return info == null ? -1 : (long) info.getRemainingTime().TotalSeconds;
        }

        public override Result IsAutoRenewing(string _bundle)
        {
            var info = GetInfo(_bundle);
            // The store's own Result is passed through, so Unsupported can come back as well as
            // True or False.
            return info == null ? Result.False : info.isAutoRenewing();
        }

        public override Result IsSubscribed(string _bundle)
        {
            var info = GetInfo(_bundle);
            return info == null ? Result.False : info.isSubscribed();
        }

        public override Result IsCanceled(string _bundle)
        {
            var info = GetInfo(_bundle);
            return info == null ? Result.False : info.isCancelled();
        }

        /// <summary>
        /// Asks the store again for the products and their receipts.
        /// </summary>
        public override void ReInitWrapper(Action _onInitialized)
        {
            onInitialized = _onInitialized;
            Init();
        }

        private SubscriptionInfo GetInfo(string _bundle)
        {
            var product = controller.products.WithID(_bundle);
            // Unknown ids, other product types and products without a receipt give null, which the
            // callers turn into -1 or False.
            if (product == null || product.definition.type != ProductType.Subscription || !product.hasReceipt)
                return null;
            return new SubscriptionManager(product, null).getSubscriptionInfo();
        }
    }
}
