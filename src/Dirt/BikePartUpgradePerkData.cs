/*
 * A perk of a part after its next upgrade, with the part's current value beside it. Read from JSON
 * as {"perkInfo": "<PerkInfo name>", "value": 6, "currentValue": 5}; seen as IStatData it gives
 * the value after the upgrade.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public class BikePartUpgradePerkData : IStatData, IJsonDecoding {
		public PerkData perkData;
		public float currentValue;

		DBItem IStatData.statInfo { get { return perkData.perkInfo; } }
		float IStatData.statValue { get { return perkData.value; } }

		public void Decode(IDictionary<string, object> jsonObject) {
			perkData = jsonObject.CreateDecoding<PerkData>();
			currentValue = jsonObject.GetSingle("currentValue", 0f);
		}
	}
}
