/*
 * Looks up avatar database items: avatars returns every AvatarInfo and defaultAvatars only those
 * passing IsFreePayment, each sorted by index and memoized through _queries. Random and id-based
 * picks draw only from defaultAvatars.
 */
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
	public static class AvatarInfoUtils
	{
		private static object key
		{
			get
			{
				return typeof(AvatarInfoUtils);
			}
		}

		public static AvatarInfo[] defaultAvatars
		{
			get
			{
				return AvatarInfoUtils._queries.Query(AvatarInfoUtils.key, delegate(object k)
				{
					IEnumerable<AvatarInfo> source = from i in DB.GetItems<AvatarInfo>()
					where i.IsFreePayment()
					select i;
					return source.ToArraySorted((AvatarInfo i) => i.index);
				});
			}
		}

		public static AvatarInfo[] avatars
		{
			get
			{
				return AvatarInfoUtils._queries.Query(AvatarInfoUtils.key, delegate(object k)
				{
					IEnumerable<AvatarInfo> source = DB.GetItems<AvatarInfo>();
					return source.ToArraySorted((AvatarInfo i) => i.index);
				});
			}
		}

		public static AvatarInfo GetRandomAvatar()
		{
			return AvatarInfoUtils.defaultAvatars.RandomItem<AvatarInfo>();
		}

		public static AvatarInfo GetAvatarById(string id)
		{
			// Maps an id to a fixed free avatar: a hash of -250 gives -250 % 117 = -16, Abs makes
			// 16, and with 5 avatars 16 % 5 = 1. defaultAvatars must be non-empty, or the last
			// modulo divides by zero.
			return AvatarInfoUtils.defaultAvatars[Mathf.Abs(id.GetStableHashCode() % 117) % AvatarInfoUtils.defaultAvatars.Length];
		}

		public static Texture2D GetTexture(this AvatarInfo item)
		{
			return DBUtils.Load<Texture2D>(item, "Icon");
		}

		public static AvatarInfo GetAvatarOrDefault(this IDictionary<string, object> jsonObject, string serverId)
		{
			// The fallback is computed before the lookup runs, so serverId is hashed even when
			// userAvatar is present.
			return jsonObject.GetDBItem<AvatarInfo>("userAvatar", AvatarInfoUtils.GetAvatarById(serverId));
		}

		private static CachedQueries _queries = new CachedQueries();
	}
}
