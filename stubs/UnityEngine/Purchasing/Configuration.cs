// Stand-in for Unity IAP's ConfigurationBuilder and StandardPurchasingModule: the products the game declares and the store it runs on.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance;

        StandardPurchasingModule(AppStore _store)
        {
            appStore = _store;
        }

        /// <summary>
        /// No real store on this machine: NotSpecified, as in the editor.
        /// </summary>
        public AppStore appStore { get; private set; }

        public static StandardPurchasingModule Instance()
        {
            if (instance == null)
            {
                instance = new StandardPurchasingModule(AppStore.NotSpecified);
            }
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        readonly HashSet<ProductDefinition> productSet = new HashSet<ProductDefinition>();

        ConfigurationBuilder()
        {
        }

        public HashSet<ProductDefinition> products
        {
            get { return productSet; }
        }

        public static ConfigurationBuilder Instance(IPurchasingModule _first, params IPurchasingModule[] _rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string _id, ProductType _type)
        {
            productSet.Add(new ProductDefinition(_id, _type));
            return this;
        }
    }
}
