/*
 * One reward entry of a case: a rewardable item, its probability, and a count range from minCount
 * to maxCount.
 */
using UnityEngine;
using System;

namespace Vellatix.Dirt
{
	[Serializable]
	public class GameCaseRewardData
	{
		[
			NotNullField,
			DBItemMetaField,
			PolymorphValue(typeof(IRewardableItem))
		]
		public DBItem item;
		[DBItemMetaField]
		public float probability;
		[DBItemMetaField]
		public int minCount;
		[DBItemMetaField]
		public int maxCount;
	}
}
