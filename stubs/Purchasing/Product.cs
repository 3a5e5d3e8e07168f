// Stand-in for Unity IAP (UnityEngine.Purchasing package, not available here): the products the store lists,
// by id with their localized prices, which the host or a test puts in Product.HostCatalogue. UnityPurchasing.
// Initialize answers at once: OnInitialized with the configured products the catalogue lists, or
// OnInitializeFailed(NoProductsAvailable) when it lists none of them. Every purchase answers unpaid:
// OnPurchaseFailed(product, PaymentDeclined), so ProcessPurchase is never called.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { NoProductsAvailable }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }

        public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        /// <summary>The store's products by id; empty until the host or a test lists some.</summary>
        public static readonly Dictionary<string, Product> HostCatalogue = new Dictionary<string, Product>();

        static Product() { Engine.Resetting += HostCatalogue.Clear; }

        public ProductMetadata metadata { get; }
        public ProductDefinition definition { get; } = new ProductDefinition();
        public bool availableToPurchase => HostCatalogue.ContainsValue(this);

        public Product(string localizedPriceString) { metadata = new ProductMetadata(localizedPriceString); }
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_Products = new List<Product>();

        public Product WithID(string id) => m_Products.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> m_Ids = new List<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Ids.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener Listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product) { Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { Listener = listener };
            foreach (string id in builder.m_Ids)
            {
                if (!Product.HostCatalogue.TryGetValue(id, out Product product)) continue;
                product.definition.id = id;
                store.products.m_Products.Add(product);
            }
            if (store.products.m_Products.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else listener.OnInitialized(store, store);
        }
    }
}
