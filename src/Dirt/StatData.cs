/*
 * One stat of a bike or a bike part: the stat and its value, read from JSON as
 * {"statInfo": "<StatInfo name>", "value": 12.5}.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public class StatData : IJsonDecoding {
		public StatInfo statInfo;
		public float value;

		public void Decode(IDictionary<string, object> jsonObject) {
			statInfo = jsonObject.GetDBItem<StatInfo>("statInfo", null);
			value = jsonObject.GetSingle("value", 0f);
		}
	}
}
