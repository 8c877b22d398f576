/*
 * Provides smile pack lists from the database sorted by index, and chooses a free default pack for
 * a user id by a stable hash, so the same id always maps to the same pack.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public static class SmilesPackInfoUtils
	{
		private static CachedQueries _queries = new CachedQueries();

		private static object key
		{
			// The type object itself serves as the cache key.
			get { return typeof (SmilesPackInfoUtils); }
		}
		
		public static SmilePackInfo[] defaultPacks
		{
			get
			{
				return _queries.Query(key, (k) => DB.GetItems<SmilePackInfo>().Where(BuyableUtils.IsFreePayment).ToArraySorted((i) => i.index));
			}
		}

		public static SmilePackInfo[] packs
		{
			get{ return _queries.Query(key, (k) => DB.GetItems<SmilePackInfo>().ToArraySorted((i) => i.index)); }
		}
		
		public static SmilePackInfo GetPackById(string id)
		{
			// Abs turns a negative remainder positive: a hash of -250 gives -16, then 16, and with
			// three free packs 16 % 3 picks index 1.
			return defaultPacks[Mathf.Abs(id.GetStableHashCode() % 117) % defaultPacks.Length];
		}

		public static SmilePackInfo GetSmilesPackOrDefault(this IDictionary<string, object> jsonObject, string serverId)
		{
			// Reads the pack stored under "userSmiles" and falls back to the default chosen from
			// the server id.
			return jsonObject.GetDBItem<SmilePackInfo>("userSmiles", GetPackById(serverId));
		}
	}
}
