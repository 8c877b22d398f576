/*
 * What the next upgrade of a bike part needs and gives, as the server sends it:
 * {"hasUpgrade": true, "level": 2, "blueprints": [{"blueprintInfo": "<BikeBlueprintInfo name>", "count": 3}],
 *  "price": {"gameResource": "<GameCurrencyInfo name>", "count": 100},
 *  "stats": [<BikePartUpgradeStatData>], "perks": [<BikePartUpgradePerkData>]}
 * level is the level the part reaches; hasUpgrade is false when the part cannot be upgraded further.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public class BikePartUpgradeData : IJsonDecoding {
		public bool hasUpgrade;
		public int level;
		public ReceiptBlueprintData[] blueprints;
		public PaymentData price;
		public BikePartUpgradeStatData[] stats;
		public BikePartUpgradePerkData[] perks;

		public void Decode(IDictionary<string, object> jsonObject) {
			hasUpgrade = jsonObject.GetBool("hasUpgrade", false);
			level = jsonObject.GetInt32("level", 0);
			blueprints = jsonObject.GetChildren<IDictionary<string, object>>("blueprints").Select(b => new ReceiptBlueprintData {
				blueprintInfo = b.GetDBItem<BikeBlueprintInfo>("blueprintInfo", null),
				count = b.GetInt32("count", 0)
			}).ToArray();
			price = jsonObject.GetDecoding<PaymentData>("price", null);
			stats = jsonObject.GetDecodings<BikePartUpgradeStatData>("stats").ToArray();
			perks = jsonObject.GetDecodings<BikePartUpgradePerkData>("perks").ToArray();
		}
	}
}
