/*
 * One perk of a bike or a bike part: the perk and its value, read from JSON as
 * {"perkInfo": "<PerkInfo name>", "value": 5}.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public class PerkData : IJsonDecoding {
		public PerkInfo perkInfo;
		public float value;

		public void Decode(IDictionary<string, object> jsonObject) {
			perkInfo = jsonObject.GetDBItem<PerkInfo>("perkInfo", null);
			value = jsonObject.GetSingle("value", 0f);
		}
	}
}
