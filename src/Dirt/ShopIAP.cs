/*
 * In-app purchase data for a shop price, decoded from JSON. Missing keys fall back to an empty
 * product id, a zero price and false flags.
 */
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class ShopIAP : IJsonDecoding
	{
		public string productId;
		public float price;
		public bool consumable;
		public bool soAvailable;

		void IJsonDecoding.Decode(IDictionary<string, object> jsonObject)
		{
			this.productId = JsonValuesUtils.GetString(jsonObject, "productId", string.Empty);
			this.price = JsonValuesUtils.GetSingle(jsonObject, "price", 0f);
			this.consumable = JsonValuesUtils.GetBool(jsonObject, "consumable", false);
			this.soAvailable = JsonValuesUtils.GetBool(jsonObject, "soAvailable", false);
		}
	}
}
