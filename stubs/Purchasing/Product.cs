// Stand-in for Unity IAP (UnityEngine.Purchasing package, not available here): the products the store lists,
// by id with their localized prices, which the host or a test puts in Product.HostCatalogue. No file of the
// game buys anything yet, so no purchase is served.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString { get; }

        public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
    }

    public class Product
    {
        /// <summary>The store's products by id; empty until the host or a test lists some.</summary>
        public static readonly Dictionary<string, Product> HostCatalogue = new Dictionary<string, Product>();

        static Product() { Engine.Resetting += HostCatalogue.Clear; }

        public ProductMetadata metadata { get; }

        public Product(string localizedPriceString) { metadata = new ProductMetadata(localizedPriceString); }
    }
}
