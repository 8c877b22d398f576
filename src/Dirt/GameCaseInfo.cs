/*
 * Database item for a loot case: the free unlock time, the full unlock price, an optional
 * skip-timer ad target, and the division and reward tables, which are marked non-null and
 * non-empty.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt.Ads;

namespace Vellatix.Dirt
{
	[
		DBTextureInfo,
		DBText("Title")
	]
	public class GameCaseInfo : DBItem
	{
		[DBItemMetaField]
		public float freeUnlockTimer;
		[DBItemMetaField]
		public PaymentData unlockFullPrice;
		[DBItemMetaField]
		public AdsTargetInfo skipTimerAds;
		[
			NotNullField,
			NotEmptyFiled,
			DBItemMetaField
		]
		public GameCaseDivisionData[] divisions;
		[
			NotNullField,
			NotEmptyFiled,
			DBItemMetaField
		]
		public GameCaseRewardData[] rewards;
	}
}
