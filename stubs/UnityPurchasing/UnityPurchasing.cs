// Stand-in for Unity IAP's purchasing entry points (UnityEngine.Purchasing.UnityPurchasing, ConfigurationBuilder, StandardPurchasingModule,
// IStoreListener, IStoreController, IExtensionProvider, IAppleExtensions; billing: not rebuilt). The store answers unpaid: a purchase
// fails with PaymentDeclined unless a test's own call to SetPaidForTest marks that product paid; the receipt it then gets is unsigned.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum FakeStoreUIMode { Default, StandardUser }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { ExistingPurchasePending, ProductUnavailable, SignatureInvalid, PaymentDeclined, DuplicateTransaction }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class StandardPurchasingModule
    {
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }

        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static readonly HashSet<string> paidForTest = new HashSet<string>();
        private static int transactionCount;

        /// <summary>
        /// This stub answers synchronously: the listener hears OnInitialized or OnInitializeFailed
        /// before Initialize returns, whereas Unity IAP reports back later, once the store has
        /// replied.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = new Store(listener);
            foreach (var definition in builder.products) store.products.Add(new Product(definition));
            listener.OnInitialized(store, store);
        }

        // Test hook only: the next purchase of this product is answered as paid (with an unsigned receipt).
        public static void SetPaidForTest(string productId) => paidForTest.Add(productId);

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;

            public Store(IStoreListener listener) { this.listener = listener; }

            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                if (product == null || products.WithID(product.definition.id) != product)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (!paidForTest.Remove(product.definition.id))
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.transactionID = "GPA.stand-in." + ++transactionCount;
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(new { orderId = product.transactionID, productId = product.definition.id, purchaseState = 0 });
                var payload = Newtonsoft.Json.JsonConvert.SerializeObject(new { json, signature = string.Empty });
                product.receipt = Newtonsoft.Json.JsonConvert.SerializeObject(new { Store = "GooglePlay", TransactionID = product.transactionID, Payload = payload });
                // The result ProcessPurchase returns is ignored here; in Unity IAP, Complete
                // finishes the transaction and Pending keeps it open until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            /// <summary>
            /// This stub gives the store itself for IAppleExtensions on any platform, and default
            /// for other extension types.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension => this is T extension ? extension : default;

            // The account holds no purchases, so a restore finishes without delivering any.
            public void RestoreTransactions(Action<bool> callback) => callback(true);
        }
    }
}
