/*
 * Reward entry pairing a database item, which is declared to implement IRewardableItem, with a
 * count, readable from and writable to JSON.
 */
using Vellatix.Json;
using System;
using System.Collections.Generic;

namespace Vellatix.Dirt {
[Serializable]
public class CustomRewardData : IJsonDecoding, IJsonCoding {

	[PolymorphValue(typeof(IRewardableItem))]
	[NotNullField]
	[DBItemMetaField]
	public DBItem item;
	
	[DBItemMetaField]
	public int count;
	

	public virtual void Decode(IDictionary<string, object> jsonObject) {
		item = jsonObject.GetDBItem<DBItem>("item");
		count = jsonObject.GetInt32("count");
	}

	/// <summary>
	/// The item is written by its name only, and Decode reads it back through GetDBItem under the
	/// same key.
	/// </summary>
	public virtual void Encode(IDictionary<string, object> jsonObject) {
		jsonObject.Set("item", item.name);
		jsonObject.Set("count", count);
	}
}
}
