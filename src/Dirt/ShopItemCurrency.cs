/*
 * Currency shop entry. After the base fields are read, it decodes the list under the rewards key
 * into an array.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class ShopItemCurrency : ShopItem
    {
        public CustomRewardData[] rewards;

        public override void Reload(IDictionary<string, object> jsonObject)
        {
            base.Reload(jsonObject);
            this.rewards = JsonCodingUtils.GetDecodings<CustomRewardData>(jsonObject, "rewards").ToArray();
        }
    }
}
