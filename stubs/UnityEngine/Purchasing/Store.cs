// Stand-in for Unity IAP's store (UnityPurchasing, IStoreListener, IStoreController): the billing service answers unpaid; only a purchase set by a test's own call goes through.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product _product);

        void InitiatePurchase(string _productId);

        void ConfirmPendingPurchase(Product _product);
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
        /// store prices them), or OnInitializeFailed when there are none.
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
                products.Add(new Product(definition, metadata));
            }
            var controller = new StandInStore(_listener, new ProductCollection(products.ToArray()));
            _listener.OnInitialized(controller, controller);
        }
    }

    /// <summary>
    /// The store: every purchase fails with PaymentDeclined, except one set beforehand by a test
    /// with SetPurchaseForTest.
    /// </summary>
    public sealed class StandInStore : IStoreController, IExtensionProvider
    {
        static readonly List<string> testPurchases = new List<string>();
        static int lastTransaction;

        readonly IStoreListener listener;
        readonly ProductCollection productCollection;

        internal StandInStore(IStoreListener _listener, ProductCollection _products)
        {
            listener = _listener;
            productCollection = _products;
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
        /// For tests only: forgets the purchases set and not used yet.
        /// </summary>
        public static void ClearPurchasesForTest()
        {
            lock (testPurchases)
            {
                testPurchases.Clear();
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
            InitiatePurchase(product);
        }

        public void InitiatePurchase(Product _product)
        {
            if (_product == null || productCollection.WithID(_product.definition.id) != _product)
            {
                Debug.Log("Store: unknown product");
                listener.OnPurchaseFailed(_product, PurchaseFailureReason.ProductUnavailable);
                return;
            }

            bool paid;
            lock (testPurchases)
            {
                paid = testPurchases.Remove(_product.definition.id);
            }
            if (!paid)
            {
                Debug.Log("Store: purchase of " + _product.definition.id + " declined (unpaid)");
                listener.OnPurchaseFailed(_product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            int transaction = ++lastTransaction;
            _product.transactionID = "test-transaction-" + transaction;
            _product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + _product.transactionID + "\",\"Payload\":\"set by a test\"}";
            Debug.Log("Store: test purchase of " + _product.definition.id);
            if (listener.ProcessPurchase(new PurchaseEventArgs(_product)) == PurchaseProcessingResult.Complete)
            {
                ConfirmPendingPurchase(_product);
            }
        }

        /// <summary>
        /// Ends a pending purchase: the product holds no receipt any more.
        /// </summary>
        public void ConfirmPendingPurchase(Product _product)
        {
            if (_product == null)
            {
                return;
            }
            _product.transactionID = null;
            _product.receipt = null;
        }

        /// <summary>
        /// The stand-in has no store-specific extensions.
        /// </summary>
        public T GetExtension<T>() where T : IStoreExtension
        {
            return default(T);
        }
    }
}
