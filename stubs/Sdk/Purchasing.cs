// Stand-in for Unity IAP (UnityEngine.Purchasing, its .Security and its MiniJson): a local store
// that initialises with the products the game adds and answers every purchase as unpaid. Only a
// test's own call to StoreStandIn.SucceedNextPurchase() makes the next purchase succeed.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum Result
    {
        True,
        False
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
        Dictionary<string, string> GetIntroductoryPriceDictionary();
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }

        public ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
        internal DateTime purchaseDate;

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }

        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs : EventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new LocalStore(listener, builder.products);
            // OnInitialized runs before Initialize returns, and OnInitializeFailed is never called
            // here. Unity IAP reports one of them later, once the store answers.
            listener.OnInitialized(store, store);
        }
    }

    // Engine-only: what a test calls to have the next purchase paid (nothing else sets it), and the
    // store console's catalogue, product id -> price in dollars, which the host hands in.
    public static class StoreStandIn
    {
        internal static bool nextPurchaseSucceeds;
        public static readonly Dictionary<string, float> Catalogue = new Dictionary<string, float>();

        public static void SucceedNextPurchase()
        {
            nextPurchaseSucceeds = true;
        }
    }

    // The local store: the catalogue's products at its prices; purchases answered between frames.
    class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        public LocalStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            // Products missing from the catalogue are left out, so WithID gives null for them, and
            // a price of 0.99 always reads "$0.99". Unity IAP keeps such products with
            // availableToPurchase false and gives the store's localized price text.
            products = new ProductCollection(definitions.FindAll(d => StoreStandIn.Catalogue.ContainsKey(d.id))
                .ConvertAll(d => new Product(d, new ProductMetadata("$" + StoreStandIn.Catalogue[d.id].ToString("0.00", CultureInfo.InvariantCulture))))
                .ToArray());
        }

        public void InitiatePurchase(Product product)
        {
            bool paid = StoreStandIn.nextPurchaseSucceeds;
            StoreStandIn.nextPurchaseSucceeds = false;
            Engine.Post(() =>
            {
                if (paid)
                {
                    product.purchaseDate = DateTime.UtcNow;
                    product.receipt = MakeReceipt(product);
                    // The Complete or Pending that ProcessPurchase returns is ignored. Unity IAP
                    // keeps a Pending purchase and hands it to ProcessPurchase again until it is
                    // confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    // Every unpaid purchase is reported as PaymentDeclined. Unity IAP passes on
                    // the store's own reason, such as the user cancelling.
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }

        // A Google Play shaped receipt: Payload holds "json" (the order) as a string, which holds
        // "developerPayload" as a string.
        static string MakeReceipt(Product product)
        {
            var developerPayload = new Dictionary<string, object>
            {
                { "is_free_trial", false },
                { "has_introductory_price_trial", false }
            };
            var order = new Dictionary<string, object>
            {
                { "orderId", "LOCAL." + Guid.NewGuid().ToString("N") },
                { "packageName", "local.app" },
                { "productId", product.definition.storeSpecificId },
                { "purchaseTime", new DateTimeOffset(product.purchaseDate).ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "purchaseToken", Guid.NewGuid().ToString("N") },
                { "developerPayload", JsonConvert.SerializeObject(developerPayload) }
            };
            var payload = new Dictionary<string, object>
            {
                { "json", JsonConvert.SerializeObject(order) },
                { "signature", "" }
            };
            var receipt = new Dictionary<string, object>
            {
                { "Store", GooglePlay.Name },
                { "TransactionID", order["orderId"] },
                { "Payload", JsonConvert.SerializeObject(payload) }
            };
            return JsonConvert.SerializeObject(receipt);
        }

        public T GetExtension<T>()
        {
            return (T)(object)this;
        }

        // Nothing was bought before this run, so there is nothing to restore.
        public void RestoreTransactions(Action<bool> callback)
        {
            // The callback runs before this call returns. Unity IAP calls it once the App Store
            // has answered.
            callback(true);
        }

        public Dictionary<string, string> GetIntroductoryPriceDictionary()
        {
            return new Dictionary<string, string>();
        }
    }

    public class SubscriptionInfo
    {
        readonly string productId;
        readonly bool subscribed;
        readonly DateTime expireDate;

        internal SubscriptionInfo(string productId, bool subscribed, DateTime expireDate)
        {
            this.productId = productId;
            this.subscribed = subscribed;
            this.expireDate = expireDate;
        }

        public string getProductId()
        {
            return productId;
        }

        public Result isSubscribed()
        {
            return subscribed ? Result.True : Result.False;
        }

        public Result isExpired()
        {
            // This only mirrors whether there is a receipt, so a purchase two months old still
            // reads as not expired. Unity IAP checks the expiry date.
            return subscribed ? Result.False : Result.True;
        }

        public Result isFreeTrial()
        {
            return Result.False;
        }

        public DateTime getExpireDate()
        {
            return expireDate;
        }
    }

    // A subscription is active only when bought in this run (it has a receipt); it runs a month.
    public class SubscriptionManager
    {
        readonly Product product;

        public SubscriptionManager(Product product, string intro_json)
        {
            this.product = product;
        }

        public SubscriptionInfo getSubscriptionInfo()
        {
            // Without a receipt this stub answers with an unsubscribed info. Unity IAP's
            // SubscriptionManager throws for a product that has no receipt.
            if (!product.hasReceipt)
            {
                return new SubscriptionInfo(product.definition.storeSpecificId, false, DateTime.MinValue);
            }
            return new SubscriptionInfo(product.definition.storeSpecificId, true, product.purchaseDate.AddMonths(1));
        }
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class MacAppStore
    {
        public const string Name = "MacAppStore";
    }

    public static class MiniJson
    {
        public static object JsonDecode(string json)
        {
            return MiniJSON.Json.Deserialize(json);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class InvalidReceiptDataException : Exception
    {
    }
}
