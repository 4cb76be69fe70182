/*
 * Stand-in for Unity IAP and the app store (UnityEngine.Purchasing): instead of a billing service it
 * is a store that answers unpaid. UnityPurchasing.Initialize calls the listener's OnInitialized on a
 * later frame (through a hidden MonoBehaviour, "Store") with the configured products, none owned;
 * the Google Play extension's RestoreTransactions delivers nothing and calls back true. Test code
 * alone can mark a product owned (StandInStore.MarkOwned): such a product has a receipt at
 * initialization and is re-delivered through ProcessPurchase by RestoreTransactions. Each call and
 * answer is written as one "[Store] ..." line through Debug.Log.
 */
using System;
using System.Collections.Generic;
using PluginStandIns;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ProductUnavailable,
        PaymentDeclined,
        UserCancelled,
        Unknown,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; }

        internal ProductMetadata(decimal localizedPrice, string isoCurrencyCode)
        {
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; internal set; }
        public bool hasReceipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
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
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static LaterRunner _runner;

        internal static LaterRunner Runner()
        {
            return LaterRunner.Ensure(ref _runner, "Store");
        }

        internal static void Log(string message)
        {
            Debug.Log("[Store] " + message);
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<string> names = builder.Products.ConvertAll(d => d.id + " (" + d.type + ")");
            Log("Initialize " + string.Join(", ", names));

            Product[] products = builder.Products.ConvertAll(d => new Product(d)).ToArray();
            Runner().Later(1, () =>
            {
                List<string> owned = new List<string>();
                foreach (Product product in products)
                {
                    if (StandInStore.ApplyOwnership(product))
                    {
                        owned.Add(product.definition.id);
                    }
                }

                Log("OnInitialized, owned: [" + string.Join(", ", owned) + "]");
                StandInStoreController controller = new StandInStoreController(listener, new ProductCollection(products));
                listener.OnInitialized(controller, controller);
            });
        }
    }

    /// <summary>
    /// The initialized store as the listener sees it: its products and the Google Play extension.
    /// </summary>
    internal class StandInStoreController : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
    {
        private readonly IStoreListener _listener;

        public ProductCollection products { get; }

        public StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            UnityPurchasing.Log("RestoreTransactions");
            UnityPurchasing.Runner().Later(1, () =>
            {
                foreach (Product product in products.all)
                {
                    if (StandInStore.ApplyOwnership(product))
                    {
                        PurchaseProcessingResult result = _listener.ProcessPurchase(new PurchaseEventArgs(product));
                        UnityPurchasing.Log(string.Format("ProcessPurchase {0} (restored) -> {1}", product.definition.id, result));
                    }
                }

                UnityPurchasing.Log("RestoreTransactions -> true");
                callback(true);
            });
        }
    }

    /// <summary>
    /// Test-only switch (no real counterpart, internal and visible to the test assembly alone):
    /// products the player owns in this stand-in store.
    /// </summary>
    internal static class StandInStore
    {
        private class Ownership
        {
            public decimal LocalizedPrice;
            public string IsoCurrencyCode;
        }

        private static readonly Dictionary<string, Ownership> _owned = new Dictionary<string, Ownership>();

        public static void MarkOwned(string productId, decimal localizedPrice, string isoCurrencyCode)
        {
            _owned[productId] = new Ownership { LocalizedPrice = localizedPrice, IsoCurrencyCode = isoCurrencyCode };
        }

        /// <summary>
        /// Gives the product its price and, when owned, a receipt. An unowned product has no price
        /// known to this store (0, ""). Returns whether it is owned.
        /// </summary>
        internal static bool ApplyOwnership(Product product)
        {
            Ownership ownership;
            if (!_owned.TryGetValue(product.definition.id, out ownership))
            {
                product.metadata = new ProductMetadata(0m, "");
                product.hasReceipt = false;
                return false;
            }

            product.metadata = new ProductMetadata(ownership.LocalizedPrice, ownership.IsoCurrencyCode);
            product.hasReceipt = true;
            return true;
        }
    }
}
