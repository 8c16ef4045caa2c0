// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid; only a test's own ApprovePurchase lets a purchase through.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController { void InitiatePurchase(string productId); }
    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }
        public string id { get; }
    }

    public class Product
    {
        public Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The type argument is dropped, so a subscription and a non-consumable behave alike
            // here, whereas Unity IAP keeps the ProductType on the product's definition.
            products[id] = new Product(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static readonly HashSet<string> approved = new HashSet<string>();

        /// <summary>Calls listener.OnInitialized at once with a store that knows the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { listener = listener, products = builder.products };
            // Unlike Unity IAP, where initialisation finishes later and asynchronously, the
            // listener is called back here before Initialize returns.
            listener.OnInitialized(store, store);
        }

        /// <summary>TEST-ONLY hook: the next InitiatePurchase of productId succeeds (ProcessPurchase) instead of being declined.</summary>
        public static void ApprovePurchase(string productId) { approved.Add(productId); }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public Dictionary<string, Product> products;

            public void InitiatePurchase(string productId)
            {
                Product product = products[productId];
                if (approved.Remove(productId))
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                else
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            // Nothing was ever paid, so a restore finds no purchases.
            public void RestoreTransactions(Action<bool> callback) { callback(true); }
        }
    }
}
