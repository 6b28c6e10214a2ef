// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service Purchaser uses: it initializes with the products
// the builder adds, and a purchase answers unpaid (OnPurchaseFailed) unless a test's own call set UnityPurchasing.approve.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { NoProductsAvailable }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IPurchasingModule { }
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
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    // The store this device buys from.
    public class StandardPurchasingModule : IPurchasingModule
    {
        public readonly string storeName = GooglePlay.Name;
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    // Store-specific ids of a product: id -> the stores it is used in.
    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string store in stores) byStore[store] = id; }
        public string this[string store] { get { return byStore.TryGetValue(store, out string id) ? id : null; } }
        public IEnumerator GetEnumerator() { return byStore.GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public readonly string id, storeSpecificId;
        public ProductDefinition(string id, string storeSpecificId) { this.id = id; this.storeSpecificId = storeSpecificId; }
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        /// <summary>
        /// Every product reports that it can be bought, while in Unity IAP this flag depends on
        /// what the store returns for that product.
        /// </summary>
        public bool availableToPurchase { get; } = true;
        internal Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        public readonly Product[] all;
        internal ProductCollection(IEnumerable<Product> products) { all = products.ToArray(); }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class ConfigurationBuilder
    {
        internal readonly StandardPurchasingModule module;
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder(StandardPurchasingModule module) { this.module = module; }

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder((StandardPurchasingModule)module);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id, storeIDs[module.storeName] ?? id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Set only by a test's own call: the billing answers paid while it is true. No setting or command sets it.
        public static bool approve;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            Controller controller = new Controller(listener, new ProductCollection(builder.products.Select(d => new Product(d))));
            // OnInitialized is called before Initialize returns, whereas Unity IAP initializes
            // asynchronously and reports back later.
            listener.OnInitialized(controller, controller);
        }

        class Controller : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public Controller(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            /// <summary>
            /// The answer comes before InitiatePurchase returns, with no store dialog, unlike Unity
            /// IAP, where the store's purchase flow answers later.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                Debug.Log("Billing: " + product.definition.storeSpecificId + (approve ? " paid" : " unpaid"));
                if (!approve) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                // What ProcessPurchase returns is ignored here. In Unity IAP the result tells the
                // store whether the purchase is finished.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}
