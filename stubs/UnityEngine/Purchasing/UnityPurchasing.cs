// Stand-in for the engine's in-app purchasing: configuration, the store listener and a store that declines every payment.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Internal;

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelledPurchase, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IPurchasingModule { }

    /// <summary>
    /// Unity's IExtensionProvider declares GetExtension&lt;T&gt;() for reaching store-specific
    /// extensions; this stub declares nothing.
    /// </summary>
    public interface IExtensionProvider
    {
    }

    /// <summary>
    /// Unity's IStoreController also has members such as ConfirmPendingPurchase and an
    /// InitiatePurchase taking a product id; this stub offers only these two.
    /// </summary>
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() { return s_Instance; }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        /// <summary>
        /// The purchasing modules are ignored here; in Unity IAP they decide which store the
        /// configuration talks to.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public HashSet<ProductDefinition> products { get { return new HashSet<ProductDefinition>(m_Products); } }

        // The store-specific id is the one given for this platform's store, if any; else the product id.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string store = Application.platform == RuntimePlatform.IPhonePlayer ? AppleAppStore.Name : Application.platform == RuntimePlatform.Android ? GooglePlay.Name : null;
            string specific = storeIDs?.FirstOrDefault(p => p.Key == store).Value ?? id;
            m_Products.RemoveAll(p => p.id == id);
            m_Products.Add(new ProductDefinition(id, specific, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Initialises after the frame, as the store answers asynchronously: the products are known, none is owned.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            DecliningStore store = new DecliningStore(listener, builder.products.Select(d => new Product(d)));
            PlayerLoop.AfterFrame(() =>
            {
                if (store.products.all.Length == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                }
                else
                {
                    listener.OnInitialized(store, store);
                }
                return true;
            });
        }

        // Every payment is declined: the listener hears of the failure after the frame and no purchase is processed.
        private sealed class DecliningStore : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener m_Listener;

            public DecliningStore(IStoreListener listener, IEnumerable<Product> products)
            {
                m_Listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                PlayerLoop.AfterFrame(() =>
                {
                    m_Listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
                    return true;
                });
            }
        }
    }
}
