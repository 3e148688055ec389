/*
 * Stand-in for the Unity IAP store (Google Play): Initialize answers OnInitialized on a later frame,
 * once the network is on, with the products the builder added; a product's price comes from its id's
 * "_tierN" (N - 0.01 USD). Purchases answer unpaid (OnPurchaseFailed) unless a test sets TestPaid;
 * then ProcessPurchase gets a receipt whose purchase JSON is signed with EvdeLia.Util.HashMessage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>Only tests set it: purchases are then paid.</summary>
        public static bool TestPaid;
        public static bool Initialized { get; private set; }

        internal static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            foreach (ProductDefinition d in builder._products) products.Add(MakeProduct(d));
            WhenOnline(() =>
            {
                if (products.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                Initialized = true;
                var store = new GooglePlayStore(listener, new ProductCollection(products));
                listener.OnInitialized(store, store);
            });
        }

        /// <summary>The store waits for the network before it answers.</summary>
        static void WhenOnline(Action answer)
        {
            Engine.Post(() =>
            {
                if (Online) answer();
                else WhenOnline(answer);
            });
        }

        static Product MakeProduct(ProductDefinition d)
        {
            Match m = Regex.Match(d.id, @"_tier(\d+)$");
            // The price comes from the id's "_tierN" suffix: "gems_tier5" gives 4.99, and an id
            // without the suffix gives 0.99. Unity IAP reads prices from the store instead.
            decimal price = (m.Success ? int.Parse(m.Groups[1].Value) : 1) - 0.01m;
            string title = d.id.Substring(0, m.Success ? m.Index : d.id.Length).Replace('_', ' ');
            return new Product
            {
                definition = d,
                availableToPurchase = true,
                metadata = new ProductMetadata
                {
                    localizedPrice = price,
                    localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture),
                    isoCurrencyCode = "USD",
                    localizedTitle = title,
                    localizedDescription = title
                }
            };
        }

        public static void Reset()
        {
            TestPaid = false;
            Initialized = false;
        }
    }

    class GooglePlayStore : IStoreController, IExtensionProvider
    {
        readonly IStoreListener _listener;

        public ProductCollection products { get; }

        public GooglePlayStore(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            Engine.Post(() =>
            {
                // Without TestPaid every purchase fails as cancelled and no purchase dialog
                // appears, unlike the real store, where the player pays or cancels.
                if (!UnityPurchasing.Online) _listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
                else if (!UnityPurchasing.TestPaid) _listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                else
                {
                    product.receipt = Receipt(product.definition.id);
                    _listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
            });
        }

        static string Receipt(string productId)
        {
            string orderId = "GPA." + Guid.NewGuid().ToString("N");
            string json = JsonSerializer.Serialize(new { productId, orderId, purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
            // The signature is EvdeLia.Util.HashMessage of the purchase JSON, not Google Play's
            // RSA signature.
            string payload = JsonUtility.ToJson(new UnityChannelPurchaseReceipt
            {
                json = json,
                signature = EvdeLia.Util.HashMessage(json, EvdeLia.Setting.SECRET_KEY)
            });
            return JsonUtility.ToJson(new UnifiedReceipt { Payload = payload, Store = GooglePlay.Name, TransactionID = orderId });
        }
    }
}
