/*
 * A stat of a part after its next upgrade, with the part's current value beside it. Read from JSON
 * as {"statInfo": "<StatInfo name>", "value": 12, "currentValue": 10}; seen as IStatData it gives
 * the value after the upgrade.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public class BikePartUpgradeStatData : IStatData, IJsonDecoding {
		public float currentValue;

		StatData _statData;

		DBItem IStatData.statInfo { get { return _statData.statInfo; } }
		float IStatData.statValue { get { return _statData.value; } }

		public void Decode(IDictionary<string, object> jsonObject) {
			_statData = jsonObject.CreateDecoding<StatData>();
			currentValue = jsonObject.GetSingle("currentValue", 0f);
		}
	}
}
