// Stand-in for Unity IAP's Product, ProductDefinition, ProductMetadata and ProductCollection.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public ProductDefinition(string _id, string _storeSpecificId, ProductType _type)
        {
            id = _id;
            storeSpecificId = _storeSpecificId;
            type = _type;
        }

        public ProductDefinition(string _id, ProductType _type) : this(_id, _id, _type)
        {
        }

        public string id { get; private set; }

        public string storeSpecificId { get; private set; }

        public ProductType type { get; private set; }

        public override bool Equals(object _obj)
        {
            var other = _obj as ProductDefinition;
            return other != null && other.id == id;
        }

        public override int GetHashCode()
        {
            return id == null ? 0 : id.GetHashCode();
        }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string _priceString, string _title, string _description, string _currencyCode, decimal _localizedPrice)
        {
            localizedPriceString = _priceString;
            localizedTitle = _title;
            localizedDescription = _description;
            isoCurrencyCode = _currencyCode;
            localizedPrice = _localizedPrice;
        }

        public string localizedPriceString { get; private set; }

        public string localizedTitle { get; private set; }

        public string localizedDescription { get; private set; }

        public string isoCurrencyCode { get; private set; }

        public decimal localizedPrice { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition _definition, ProductMetadata _metadata)
        {
            definition = _definition;
            metadata = _metadata;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        /// <summary>
        /// Set only while a purchase made by a test's own call is being processed.
        /// </summary>
        public string transactionID { get; internal set; }

        public string receipt { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }
    }

    public class ProductCollection
    {
        readonly Product[] products;

        internal ProductCollection(Product[] _products)
        {
            products = _products;
        }

        public Product[] all
        {
            get { return products; }
        }

        /// <summary>
        /// The product with this id, or null.
        /// </summary>
        public Product WithID(string _id)
        {
            return Array.Find(products, p => p.definition.id == _id);
        }
    }
}
