// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service: not rebuilt. The store
// answers every purchase as not paid; only a test's own call to PaysForTest makes it pay.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public sealed class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public sealed class Product
    {
        public ProductDefinition definition { get; internal set; }
    }

    public sealed class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public sealed class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public sealed class ConfigurationBuilder
    {
        internal readonly List<string> products = new List<string>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(id); return this; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Only a test sets this; the store then pays every purchase.</summary>
        public static bool PaysForTest { get; set; }

        sealed class Store : IStoreController
        {
            internal IStoreListener listener;
            internal List<string> products;

            public void InitiatePurchase(string productId)
            {
                var product = new Product { definition = new ProductDefinition { id = productId } };
                if (!products.Contains(productId) || !PaysForTest)
                {
                    Console.WriteLine($"[store] purchase of {productId}: not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                Console.WriteLine($"[store] purchase of {productId}: paid");
                // The returned Complete or Pending is ignored; Unity IAP would hold a Pending
                // purchase until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Console.WriteLine($"[store] ready with {builder.products.Count} products");
            // Calls OnInitialized at once inside Initialize and with null extensions, where Unity
            // IAP answers later and passes a real extension provider.
            listener.OnInitialized(new Store { listener = listener, products = builder.products }, null);
        }
    }
}
