/*
 * Lock requirement pairing an item with a ProfileLockerInfo and a count, decodable from JSON.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	[Serializable]
	public class ItemLockData : IJsonDecoding
	{
		void IJsonDecoding.Decode(IDictionary<string, object> jsonObject)
		{
			// Missing lock or item keys leave null; a missing count gives 0.
			this.lockerInfo = jsonObject.GetDBItem<ProfileLockerInfo>("lock", null);
			this.item = jsonObject.GetDBItem<DBItem>("item", null);
			this.count = jsonObject.GetInt32("count", 0);
		}

		[NotNullField, DBItemMetaField]
		public DBItem item;

		[NotNullField, DBItemMetaField]
		public ProfileLockerInfo lockerInfo;

		[DBItemMetaField]
		public int count;
	}
}
