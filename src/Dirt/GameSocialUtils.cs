/*
 * Extension methods that list a platform's enabled social menu elements sorted by priority, either
 * all of them or only those flagged always available; each Get variant runs its Find query through
 * _queries, keyed by the platform info.
 */
using UnityEngine;
using System.Linq;
		
namespace Vellatix.Dirt
{
	public static class GameSocialUtils
	{
		private static CachedQueries _queries = new CachedQueries();

		public static SocialMenuElementInfo[] GetSocialMenuElements(this GameSocialPlatformInfo info)
		{
			return _queries.Query(info, FindSocialMenuElements);
		}
		
		public static SocialMenuElementInfo[] FindSocialMenuElements(this GameSocialPlatformInfo info)
		{
			return DB.GetItems<SocialMenuElementInfo>().Where((e) => e.enabled && e.platform == info).ToArraySorted((e) => e.priority);
		}
		
		public static SocialMenuElementInfo[] GetAlwaysAvailableSocialMenuElements(this GameSocialPlatformInfo info)
		{
			return _queries.Query(info, FindAlwaysAvailableSocialMenuElements);
		}
		
		public static SocialMenuElementInfo[] FindAlwaysAvailableSocialMenuElements(this GameSocialPlatformInfo info)
		{
			// Same filter as FindSocialMenuElements, plus the alwaysAvailable flag.
			return DB.GetItems<SocialMenuElementInfo>().Where((e) => e.enabled && e.alwaysAvailable && e.platform == info).ToArraySorted((e) => e.priority);
		}
	}
}
