// A plain stand-in for Unity IAP and the app store behind it, a billing service that is not rebuilt
// here: only the members the game calls. Its store answers every purchase unpaid; only a test's own
// call sets StandInStore.AnswersPaid to have it answer paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }

    // The stand-in's store always initializes.
    public enum InitializationFailureReason { }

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

    public class ProductDefinition
    {
        public string id { get; }

        internal ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }

        internal Product(string id)
        {
            definition = new ProductDefinition(id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly HashSet<string> productIds = new HashSet<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productIds.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new StandInStore(listener, builder.productIds), null);
        }
    }

    /// <summary>
    /// The stand-in's app store, not a Unity API.
    /// </summary>
    public class StandInStore : IStoreController
    {
        /// <summary>
        /// False: every purchase is declined. Set only by a test's own call.
        /// </summary>
        public static bool AnswersPaid = false;

        readonly IStoreListener listener;
        readonly HashSet<string> productIds;

        internal StandInStore(IStoreListener listener, HashSet<string> productIds)
        {
            this.listener = listener;
            this.productIds = productIds;
        }

        public void InitiatePurchase(string productId)
        {
            Product product = new Product(productId);
            if (!productIds.Contains(productId))
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            else if (AnswersPaid)
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            else
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
