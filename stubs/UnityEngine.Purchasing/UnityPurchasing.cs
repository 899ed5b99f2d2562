// Stand-in for Unity IAP and the app store behind it: only the members that StoreClass calls.
// The store answers every purchase unpaid (PaymentDeclined); only a test's own call sets
// Store.answer to another answer. A paid purchase gets a receipt that this stand-in issues and
// that its CrossPlatformValidator reads; it carries no store signature.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public enum ProductType
    {
        Consumable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class IDs : IEnumerable
    {
        private readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, string store)
        {
            idByStore[store] = id;
        }

        public IEnumerator GetEnumerator()
        {
            return idByStore.GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The product type and store IDs are ignored here. The constructor marks every product
        /// available, whereas Unity IAP learns availability from the store.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.all[id] = new Product(id);
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }

        internal Product(string id)
        {
            definition = new ProductDefinition { id = id };
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        internal readonly Dictionary<string, Product> all = new Dictionary<string, Product>();

        public Product WithID(string id)
        {
            Product product;
            all.TryGetValue(id, out product);
            return product;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    internal enum StoreAnswer
    {
        Unpaid,
        Paid,
        Deferred
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Answers within this call and fails only when no product was added. Unity IAP initializes
        /// asynchronously and can also fail for reasons such as purchasing being unavailable.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.all.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Store store = new Store(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The app store: it takes the purchases and gives the Apple extension.
    /// </summary>
    internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal static StoreAnswer answer = StoreAnswer.Unpaid;

        private readonly IStoreListener listener;
        private Action<Product> deferredListener;

        public ProductCollection products { get; private set; }

        public Store(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            if (answer == StoreAnswer.Paid)
            {
                product.receipt = Issue(Application.bundleIdentifier, product.definition.id);
                // ProcessPurchase is called synchronously and its result is ignored. Unity IAP
                // delivers purchases later and keeps a purchase pending when the listener does not
                // complete it.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else if (answer == StoreAnswer.Deferred)
            {
                deferredListener(product);
            }
            else
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
            deferredListener = callback;
        }

        internal static string Issue(string bundleId, string productId)
        {
            string transaction = Guid.NewGuid().ToString("N");
            return JsonSerializer.Serialize(new GooglePlayReceipt
            {
                packageName = bundleId,
                productID = productId,
                transactionID = transaction,
                purchaseToken = "token." + transaction,
                purchaseDate = DateTime.UtcNow,
                purchaseState = GooglePurchaseState.Purchased
            });
        }
    }
}
