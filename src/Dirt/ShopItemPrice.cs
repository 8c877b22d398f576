/*
 * Price of a shop item, holding an in-game payment decoded from gamePriceData and IAP data decoded
 * from iapData, each null when absent. ShopItem.Reload sets the shopItem field.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class ShopItemPrice : IJsonDecoding
    {
        public ShopItem shopItem;

        public PaymentData  gamePrice;
        public ShopIAP      iapData;

        void IJsonDecoding.Decode(IDictionary<string, object> jsonObject)
        {
            this.gamePrice = JsonCodingUtils.GetDecoding<PaymentData>(jsonObject, "gamePriceData", null);
            this.iapData   = JsonCodingUtils.GetDecoding<ShopIAP>(jsonObject, "iapData", null);
        }
    }
}
