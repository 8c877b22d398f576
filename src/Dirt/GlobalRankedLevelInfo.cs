/*
 * Database record for a globally ranked level with lock requirements and a non-empty list of place
 * rewards; it implements the lock, playable and unique interfaces explicitly, returning
 * GlobalRankedLevels as its module.
 */
using Vellatix.Dirt;
using Vellatix.Json;
using Vellatix.NGUI;
using UnityEngine;

namespace Vellatix.Dirt
{
	[DBText("Title")]
	public class GlobalRankedLevelInfo : DBItem, ILockable, IPlayableInfo, IUnique
	{
		[NotNullField]
		[DBItemMetaField]
		public ItemLockData[]		lockItems;
		[NotNullField]
		[NotEmptyFiled]
		[DBItemMetaField]
		public RacePlaceRewardInfo[] placeRewards;

		//#ILockable
		ItemLockData[]	ILockable.lockItems => lockItems;

		//#IPlayableInfo
		IPlayableModuleBase	IPlayableInfo.GetModule()
		{
			return AppModules.GetInstance<GlobalRankedLevels>();
		}

		//#IUnique
		string	IUnique.name => base.name;
	}
}
