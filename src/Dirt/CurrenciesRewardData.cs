/*
 * Serializable data for currency rewards: a set of entries, each pairing a score counter resource
 * with an amount.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
[Serializable]
public class CurrenciesRewardData {

	[NotNullField]
	[DBItemMetaField]
	public CurrencyRewardData[] rewards;
	
}

[Serializable]
public class CurrencyRewardData : IJsonDecoding {

	[NotNullField]
	[DBItemMetaField]
	public ScoreCounterInfo gameResource;
	
	[DBItemMetaField]
	public int count;
	
	/// <summary>
	/// Reads the resource through GetDBItem under "gameResource" and the amount under "count".
	/// </summary>
	public void Decode(IDictionary<string, object> jsonObject) {
		gameResource = jsonObject.GetDBItem<ScoreCounterInfo>("gameResource");
		count = jsonObject.GetInt32("count");
	}
}
}
