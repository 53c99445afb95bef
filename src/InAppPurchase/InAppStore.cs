/*
 * A singleton that starts the engine's purchasing service and acts as its listener. It builds a
 * product configuration, lets a derived store fill and tune it, and then hands itself to the
 * service, which reports back through the IStoreListener methods. Until OnInitialized stores the
 * controller, IsReady is false, product lookups return null, and buy requests are only logged.
 * Every purchase the service processes is answered Complete, whether its content was unlocked or
 * not.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;

namespace InAppPurchase
{
    /// <summary>
    /// Wraps the engine's billing service. Once the application is ready, a derived store adds
    /// its products (InitializeStoreProducts), sets its options (LaunchStore), and the billing
    /// service starts. A purchase that the service confirms unlocks its content (UnlockContent);
    /// a failed or unconfirmed one does not (NoUnlockContent). With receipt validation on, a
    /// purchase without a receipt is refused.
    /// </summary>
    public class InAppStore : MonoSingleton<InAppStore>, IStoreListener
    {
        /// <summary>
        /// Null until WaitAllManagerIsReady creates it; AddProduct depends on it, so it only works
        /// from InitializeStoreProducts or later.
        /// </summary>
        private ConfigurationBuilder m_Builder;
        private IStoreController m_Controller;
        private bool m_UseReceiptValidation;

        public bool IsReady
        {
            get { return m_Controller != null; }
        }

        /// <summary>
        /// Setup waits in a coroutine so the base class's readiness wait finishes before the
        /// service starts.
        /// </summary>
        protected override void Init()
        {
            StartCoroutine(WaitAllManagerIsReady());
        }

        protected override IEnumerator WaitAllManagerIsReady()
        {
            yield return base.WaitAllManagerIsReady();

            // Order matters: products and options must be on the builder before Initialize reads
            // it.
            m_Builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            InitializeStoreProducts();
            LaunchStore();
            UnityPurchasing.Initialize(this, m_Builder);
        }

        protected void AddProduct(string aUnifiedId, ProductType aType, IDs aIds)
        {
            m_Builder.AddProduct(aUnifiedId, aType, aIds);
        }

        protected void ActivateReceiptValidation(bool aActive)
        {
            m_UseReceiptValidation = aActive;
        }

        public Product GetProductFromUnifiedID(string aUnifiedId)
        {
            // Returns null before initialization or when the controller has no product with that
            // id.
            return IsReady ? m_Controller.products.WithID(aUnifiedId) : null;
        }

        public void BuyProduct(string aUnifiedId)
        {
            Product product = GetProductFromUnifiedID(aUnifiedId);
            // An unknown or unavailable product is only logged; no purchase starts and
            // NoUnlockContent is not called.
            if (product != null && product.availableToPurchase)
            {
                m_Controller.InitiatePurchase(product);
            }
            else
            {
                InAppLog("InAppStore::BuyProduct product not available: " + aUnifiedId);
            }
        }

        protected void InAppLog(string aMessage)
        {
            Debug.Log(aMessage);
        }

        protected virtual void InitializeStoreProducts()
        {
        }

        protected virtual void LaunchStore()
        {
        }

        protected virtual void UnlockContent(Product aProduct)
        {
        }

        protected virtual void NoUnlockContent(Product aProduct)
        {
        }

        public virtual void CheckDefaultUnlock()
        {
        }

        public void OnInitialized(IStoreController aController, IExtensionProvider aExtensions)
        {
            m_Controller = aController;
        }

        public void OnInitializeFailed(InitializationFailureReason aReason)
        {
            InAppLog("InAppStore::OnInitializeFailed " + aReason);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs aArgs)
        {
            Product product = aArgs.purchasedProduct;
            // With validation off, a purchase that has no receipt still unlocks.
            if (m_UseReceiptValidation && !product.hasReceipt)
            {
                NoUnlockContent(product);
            }
            else
            {
                UnlockContent(product);
            }
            // Both branches return Complete, so the service is never left holding the purchase as
            // pending.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product aProduct, PurchaseFailureReason aReason)
        {
            InAppLog("InAppStore::OnPurchaseFailed " + aReason);
            NoUnlockContent(aProduct);
        }
    }
}
