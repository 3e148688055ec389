/*
 * Stand-in for Unity IAP (UnityEngine.Purchasing): the types the shop uses to describe products,
 * receive the store's answers and read receipts. The store itself is in Store.cs.
 */
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    using UnityEngine.Purchasing.Extension;

    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    /// <summary>
    /// Fewer reasons than Unity's enum, which also has values such as SignatureInvalid,
    /// PaymentDeclined and DuplicateTransaction.
    /// </summary>
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    /// <summary>A product's id in each store: { id, store } pairs.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly List<KeyValuePair<string, string>> _ids = new List<KeyValuePair<string, string>>();

        public void Add(string id, string store) { _ids.Add(new KeyValuePair<string, string>(store, id)); }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return _ids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() { return _instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> _products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        /// <summary>
        /// The store IDs are dropped here, so a definition carries only its id and type, unlike
        /// Unity, where they set the definition's store-specific id for the current store.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            _products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public decimal localizedPrice { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        /// <summary>The UnifiedReceipt JSON of the last purchase, null before one.</summary>
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Dictionary<string, Product> _byId = new Dictionary<string, Product>();

        internal ProductCollection(IEnumerable<Product> products)
        {
            foreach (Product p in products) _byId[p.definition.id] = p;
        }

        /// <summary>
        /// Finds a product only by its definition id, where Unity also tries store-specific ids; an
        /// unknown id gives null, as in Unity.
        /// </summary>
        public Product WithID(string id) { return _byId.TryGetValue(id, out Product p) ? p : null; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    /// <summary>The receipt of a purchase: Payload is the store's own receipt JSON.</summary>
    public class UnifiedReceipt
    {
        public string Payload;
        public string Store;
        public string TransactionID;
    }

    /// <summary>The store's receipt: the purchase JSON and its signature.</summary>
    public class UnityChannelPurchaseReceipt
    {
        public string json;
        public string signature;
    }
}
