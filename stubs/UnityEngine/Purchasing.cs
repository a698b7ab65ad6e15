// Stand-in for Unity IAP (UnityEngine.Purchasing, .Security, MiniJson), a billing service: products register, every purchase ends unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Nothing reaches a store here. ConfigurationBuilder.Instance ignores its modules, and each
    /// product takes its GooglePlay id as storeSpecificId, else its plain id. Initialize hands the
    /// listener one Store object that serves as both controller and extension provider.
    /// ProcessPurchase is never called and a product's receipt is never set, unlike Unity IAP,
    /// where a paid purchase reaches ProcessPurchase. GetExtension returns that same store for
    /// IAppleExtensions. RestoreTransactions reports true at once and restores nothing.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    // Store-specific ids of a product ({ id, "GooglePlay" } entries).
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) ids[s] = id; }
        internal string For(string store) { string id; return ids.TryGetValue(store, out id) ? id : null; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = (storeIDs != null ? storeIDs.For(StandPurchasing.StoreName) : null) ?? id, type = type });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
        public string receipt;
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product WithID(string id) { return list.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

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
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public static class UnityPurchasing
    {
        // Registers the configured products (all available) and calls OnInitialized at once.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandPurchasing.Store store = new StandPurchasing.Store(listener);
            foreach (ProductDefinition d in builder.products)
                store.products.list.Add(new Product { definition = d, availableToPurchase = true });
            listener.OnInitialized(store, store);
        }
    }

    // The billing stand-in's store.
    public static class StandPurchasing
    {
        internal const string StoreName = "GooglePlay";

        internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            readonly ProductCollection collection = new ProductCollection();
            public Store(IStoreListener listener) { this.listener = listener; }

            public ProductCollection products { get { return collection; } }

            public void InitiatePurchase(string productId)
            {
                InitiatePurchase(collection.WithID(productId) ?? new Product { definition = new ProductDefinition { id = productId, storeSpecificId = productId } });
            }

            // Unpaid: every purchase ends in OnPurchaseFailed (ProductUnavailable or PaymentDeclined).
            public void InitiatePurchase(Product product)
            {
                listener.OnPurchaseFailed(product, product.availableToPurchase ? PurchaseFailureReason.PaymentDeclined : PurchaseFailureReason.ProductUnavailable);
            }

            public T GetExtension<T>() where T : IStoreExtension { return this is T ? (T)(object)this : default(T); }

            public void RestoreTransactions(Action<bool> callback) { callback(true); }
        }
    }

    // Unity IAP's JSON helper: objects as Dictionary<string, object>, arrays as List<object>,
    // numbers as long or double; null for text that is not JSON. The parsing is LitJson's.
    public static class MiniJson
    {
        public static object JsonDecode(string json)
        {
            try { return Convert(JsonMapper.ToObject(json)); }
            catch (Exception) { return null; }
        }

        static object Convert(JsonData d)
        {
            if (d == null) return null;
            if (d.IsObject)
            {
                Dictionary<string, object> o = new Dictionary<string, object>();
                foreach (string key in d.Keys) o[key] = Convert(d[key]);
                return o;
            }
            if (d.IsArray)
            {
                List<object> a = new List<object>();
                for (int i = 0; i < d.Count; i++) a.Add(Convert(d[i]));
                return a;
            }
            if (d.IsString) return (string)d;
            if (d.IsBoolean) return (bool)d;
            if (d.IsDouble) return (double)d;
            if (d.IsInt) return (long)(int)d;
            if (d.IsLong) return (long)d;
            return null;
        }
    }
}

// src only names UnityEngine.Purchasing.Security in a `using` (no receipt validation is called):
// a namespace exists in an assembly only through a type, hence this empty one.
namespace UnityEngine.Purchasing.Security { static class NamespaceMarker { } }
