/*
 * One price entry made of a currency and an amount. Both can be edited as database metadata, and
 * Decode fills them from JSON under the keys gameResource and count.
 */
namespace Vellatix.Dirt
{
    using System.Collections.Generic;

    using Vellatix.Json;

    using UnityEngine;

    [System.Serializable]
    public class PaymentData : IJsonDecoding
    {
        [NotNullField]
        [DBItemMetaField]
        public GameCurrencyInfo gameResource;

        [DBItemMetaField]
        public int count;

        public void Decode(IDictionary<string, object> jsonObject)
        {
            this.gameResource = jsonObject.GetDBItem<GameCurrencyInfo>("gameResource");
            this.count = jsonObject.GetInt32("count");
        }
    }
}
