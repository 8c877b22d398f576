/*
 * Reports each successful in-app purchase to Kochava as a purchase event, but only while the
 * component is enabled and subscribed to GamePurchases.purchaseSucceed. The handler takes the
 * price and currency from the Unity product. It unwraps the receipt's nested Payload to get the
 * json and signature, attaches them as a Google Play receipt and sends the event.
 */
using UnityEngine;
using Vellatix.Json;
using Vellatix.Purchase;

namespace Vellatix.Dirt.Analytics
{
    public class KochavaBusinessEvent : MonoBehaviour
    {
        public string eventName = "IAP";

        private void OnEnable()
        {
            GamePurchases.purchaseSucceed += OnPurchaseSucceed;
        }

        private void OnDisable()
        {
            GamePurchases.purchaseSucceed -= OnPurchaseSucceed;
        }
	
        private void OnPurchaseSucceed(PurchaseResult result)
        {
            var product = (UnityEngine.Purchasing.Product) result.platformResult;

            var receipt = Hash.FromString(product.receipt);
            // Payload is a JSON string nested inside the receipt, and missing keys fall back to
            // empty strings through the default argument.
            Hash payload = Hash.FromString(receipt.GetString("Payload", string.Empty));

            string signature = payload.GetString("signature", string.Empty);
            string json = payload.GetString("json", string.Empty);
            var kochavaEvent = new Kochava.Event(Kochava.EventType.Purchase) { price = (double)(float)product.metadata.localizedPrice, currency = product.metadata.isoCurrencyCode, name = eventName };
            kochavaEvent.setReceiptFromGooglePlayStore(json, signature);

            Kochava.Tracker.SendEvent(kochavaEvent);
        }
    }
}
