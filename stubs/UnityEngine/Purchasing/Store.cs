// Stand-in for Unity IAP's store (UnityPurchasing, IStoreListener, IStoreController, SubscriptionManager): the billing service answers unpaid; only a purchase set by a test's own call goes through.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(string _productId);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason _error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _e);

        void OnPurchaseFailed(Product _product, PurchaseFailureReason _reason);

        void OnInitialized(IStoreController _controller, IExtensionProvider _extensions);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product _purchasedProduct)
        {
            purchasedProduct = _purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Answers at once: OnInitialized with the builder's products (priced as Unity's fake
        /// store prices them; a subscription still running keeps its receipt), or
        /// OnInitializeFailed when there are none.
        /// </summary>
        public static void Initialize(IStoreListener _listener, ConfigurationBuilder _builder)
        {
            if (_builder.products.Count == 0)
            {
                Debug.Log("Store: no products to initialise");
                _listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var products = new List<Product>();
            foreach (var definition in _builder.products)
            {
                var metadata = new ProductMetadata("$0.01", "Fake title for " + definition.id, "Fake description", "USD", 0.01m);
                var product = new Product(definition, metadata);
                product.receipt = StandInStore.SubscriptionReceipt(definition);
                products.Add(product);
            }
            var controller = new StandInStore(_listener, new ProductCollection(products.ToArray()));
            _listener.OnInitialized(controller, controller);
        }
    }

    /// <summary>
    /// The store: every purchase fails with PaymentDeclined, except one set beforehand by a test
    /// with SetPurchaseForTest. A subscription so bought runs SubscriptionPeriod seconds of the
    /// engine's time and is not renewed.
    /// </summary>
    public sealed class StandInStore : IStoreController, IExtensionProvider
    {
        public const int SubscriptionPeriod = 7 * 24 * 3600;

        static readonly List<string> testPurchases = new List<string>();
        static readonly Dictionary<string, long> subscriptions = new Dictionary<string, long>();
        static readonly HashSet<string> failedRenewals = new HashSet<string>();
        static int lastTransaction;
        static double start = -1d;
        static float lastReal;

        readonly IStoreListener listener;
        readonly ProductCollection productCollection;

        internal StandInStore(IStoreListener _listener, ProductCollection _products)
        {
            listener = _listener;
            productCollection = _products;
        }

        /// <summary>
        /// The store's clock in Unix seconds: the device's clock at first use, then the engine's
        /// real time, going on over an engine reset.
        /// </summary>
        internal static long Now
        {
            get
            {
                float real = Time.realtimeSinceStartup;
                if (start < 0d)
                {
                    start = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - real;
                }
                else if (real < lastReal)
                {
                    start += lastReal;
                }
                lastReal = real;
                return (long)(start + real);
            }
        }

        /// <summary>
        /// For tests only: the next purchase of this product goes through (once), with a receipt.
        /// </summary>
        public static void SetPurchaseForTest(string _productId)
        {
            lock (testPurchases)
            {
                testPurchases.Add(_productId);
            }
        }

        /// <summary>
        /// For tests only: the renewal payment of this subscription fails, so the store reports it as auto-renewing and no longer subscribed.
        /// </summary>
        public static void SetRenewalFailedForTest(string _productId)
        {
            lock (testPurchases)
            {
                failedRenewals.Add(_productId);
            }
        }

        internal static bool RenewalFailed(string _productId)
        {
            lock (testPurchases)
            {
                return failedRenewals.Contains(_productId);
            }
        }

        /// <summary>
        /// For tests only: forgets the purchases set and not used yet, the subscriptions bought and their failed renewals.
        /// </summary>
        public static void ClearPurchasesForTest()
        {
            lock (testPurchases)
            {
                testPurchases.Clear();
                subscriptions.Clear();
                failedRenewals.Clear();
            }
        }

        internal static string SubscriptionReceipt(ProductDefinition _definition)
        {
            long end;
            lock (testPurchases)
            {
                if (_definition.type != ProductType.Subscription || !subscriptions.TryGetValue(_definition.id, out end)) return null;
            }
            return "{\"Store\":\"StandInStore\",\"Expires\":" + end + "}";
        }

        internal static long SubscriptionEnd(string _productId)
        {
            lock (testPurchases)
            {
                long end;
                return subscriptions.TryGetValue(_productId, out end) ? end : 0;
            }
        }

        public ProductCollection products
        {
            get { return productCollection; }
        }

        public void InitiatePurchase(string _productId)
        {
            Product product = productCollection.WithID(_productId);
            if (product == null)
            {
                Debug.Log("Store: unknown product " + _productId);
                listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                return;
            }

            bool paid;
            lock (testPurchases)
            {
                paid = testPurchases.Remove(_productId);
                if (paid && product.definition.type == ProductType.Subscription)
                {
                    subscriptions[_productId] = Math.Max(Now, SubscriptionEnd(_productId)) + SubscriptionPeriod;
                }
            }
            if (!paid)
            {
                Debug.Log("Store: purchase of " + _productId + " declined (unpaid)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            int transaction = ++lastTransaction;
            product.transactionID = "test-transaction-" + transaction;
            product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"set by a test\"}";
            Debug.Log("Store: test purchase of " + _productId);
            if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete)
            {
                ConfirmPendingPurchase(product);
            }
        }

        /// <summary>
        /// Ends a pending purchase: a consumable holds no receipt any more, a subscription keeps
        /// the receipt of its period.
        /// </summary>
        public void ConfirmPendingPurchase(Product _product)
        {
            if (_product == null)
            {
                return;
            }
            _product.transactionID = null;
            _product.receipt = SubscriptionReceipt(_product.definition);
        }
    }

    /// <summary>
    /// Reads a subscription product's receipt.
    /// </summary>
    public class SubscriptionManager
    {
        readonly Product product;

        public SubscriptionManager(Product _product, string _introJson)
        {
            product = _product;
        }

        public SubscriptionInfo getSubscriptionInfo()
        {
            if (product.definition.type != ProductType.Subscription || !product.hasReceipt)
            {
                throw new InvalidOperationException("Not a purchased subscription: " + product.definition.id);
            }
            return new SubscriptionInfo(product.definition.id, StandInStore.SubscriptionEnd(product.definition.id));
        }
    }

    public class SubscriptionInfo
    {
        readonly string id;
        readonly long end;

        internal SubscriptionInfo(string _id, long _end)
        {
            id = _id;
            end = _end;
        }

        public Result isSubscribed()
        {
            return StandInStore.Now < end && !StandInStore.RenewalFailed(id) ? Result.True : Result.False;
        }

        /// <summary>
        /// The stand-in never renews: a subscription is auto-renewing only while a test has made its renewal fail.
        /// </summary>
        public Result isAutoRenewing()
        {
            return StandInStore.RenewalFailed(id) ? Result.True : Result.False;
        }

        public Result isCancelled()
        {
            return Result.False;
        }

        public TimeSpan getRemainingTime()
        {
            return TimeSpan.FromSeconds(Math.Max(0L, end - StandInStore.Now));
        }
    }
}
