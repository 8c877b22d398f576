/*
 * Connects the Purchases base flow to Unity IAP. Registration declares each registered id as a
 * consumable product and starts UnityPurchasing with this object as the listener. OnInitialized or
 * OnInitializeFailed then fills in each item's data and availability and reports that registration
 * is finished. Purchases start through the stored controller and are reported by ProcessPurchase
 * or OnPurchaseFailed. They stay pending until PlatformCompleteTransaction confirms them.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Vellatix.Purchase;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class UnityPurchaser : Purchases, IStoreListener
    {
        // Fields
        private IStoreController _controller;
        private IExtensionProvider _extensions;

        // Properties
        public override bool isAvailable
        {
            // Both references are assigned together, and only in OnInitialized, so this is false
            // until initialization succeeds.
            get { return _controller != null && _extensions != null; }
        }

        // Methods
        public Product GetProduct(string productId)
        {
            // Requires OnInitialized to have run, since _controller is assigned only there.
            return _controller.products.WithID(productId);
        }

        protected override void Init()
        {
            OnInit();
        }

        protected override void PlatformCheckAvailable()
        {
            // No platform check is made, and availability is reported as finished at once.
            PlatformCheckAvailableFinished();
        }

        protected override void PlatformCompleteTransaction(string productId, object transcationData)
        {
            var product = GetProduct(productId);
            // Confirming closes the purchase that ProcessPurchase left pending, and the success
            // result passes on the caller's transaction data as platformResult.
            _controller.ConfirmPendingPurchase(product);
            var result = new PurchaseResult()
            {
                productId = productId,
                resultCode = PurchaseResultCode.Succeed,
                platformResult = transcationData
            };

            OnPlatformCompleteTransactionFinished(result);
        }

        protected override void PlatformPurchase(string productId, string payload)
        {
            var product = GetProduct(productId);
            _controller.InitiatePurchase(product, payload);
        }

        public override bool CanRegisterItems()
        {
            return CheckInitState() && CheckBusyState();
        }

        protected override void PlatformRegisterPurchases()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var item in registredItems)
            {
                // Every registered item is declared consumable, whatever it represents.
                var productDefinition = ProductType.Consumable;
                builder.AddProduct(item.productId, productDefinition);
            }
            
            // Initialization finishes later, through one of the IStoreListener callbacks below.
            UnityPurchasing.Initialize(this, builder);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            DebuggableUtils.LogError(this, "Unity purchaser products registration failed: " + error);
            // On failure every item is cleared and marked unavailable, and registration is still
            // reported as finished so the base flow can continue.
            foreach (var item in registredItems)
            {
                item.data = null;
                item.available = false;
            }
            
            OnPlatformRegisterPurchasesFinished();
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
	
            var product = e.purchasedProduct;
            DebuggableUtils.LogFormat(this, "Purchased product receipt: {0}", product.receipt);
            DebuggableUtils.LogFormat(this, "Purchased product transaction id: {0}", product.transactionID);

            var receipt = Hash.FromString(product.receipt);
            DebuggableUtils.Log(this, JsonUtils.ToString(receipt, true));

            var result = new PurchaseResult()
            {
                productId = product.definition.id,
                resultCode = PurchaseResultCode.Succeed,
                platformResult = product
            };
            OnPlatformPurchaseFinished(result);
	    
            // Pending keeps the transaction open in Unity IAP until PlatformCompleteTransaction
            // confirms it, so an unconfirmed purchase is delivered again on a later
            // initialization.
            return PurchaseProcessingResult.Pending;	
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            // Only a user cancellation maps to Canceled, and every other reason counts as Failed.
            var code = reason == PurchaseFailureReason.UserCancelled ? PurchaseResultCode.Canceled : PurchaseResultCode.Failed;
            var result = new PurchaseResult()
            {
                productId = product.definition.id,
                resultCode = code, 
                error = reason.ToString(),
                platformResult =  product
            };
            OnPlatformPurchaseFinished(result);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this._controller = controller;
            this._extensions = extensions;
            
            DebuggableUtils.Log(this, "Unity purchaser products registration succeed");
            
            var products = controller.products;
            foreach (var item in registredItems)
            {
                var product = products.WithID(item.productId);
                item.data = product;
                item.available = product.availableToPurchase;
            }
            
            OnPlatformRegisterPurchasesFinished();
        }
    }
}
