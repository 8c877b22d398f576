/*
 * Reward entry variants and case sub-tables. A bike part reward adds its own rarity table, each
 * row a rarity with a probability. A blueprint reward adds nothing, and a currency reward names
 * its currency. Division rows pair a division delta with a probability.
 */
using UnityEngine;
using System;

namespace Vellatix.Dirt
{
	[Serializable]
	public class GameCaseBikePartData : GameCaseRewardData
	{
		[
			NotNullField,
			NotEmptyFiled,
			DBItemMetaField
		]
		public GameCaseBikePartRarityData[] rarities;
	}
	[Serializable]
	public class GameCaseBikePartRarityData
	{
		[
			NotNullField,
			DBItemMetaField
		]
		public ItemRarityInfo rarityInfo;
		[DBItemMetaField]
		public float probability;
	}
	[Serializable]
	public class GameCaseBlueprintData : GameCaseRewardData
	{
	}
	[Serializable]
	public class GameCaseCurrencyData : GameCaseRewardData
	{
		[
			NotNullField,
			DBItemMetaField
		]
		public GameCurrencyInfo currency;
	}
	[Serializable]
	public class GameCaseDivisionData
	{
		[DBItemMetaField]
		public int divisionDelta;
		[DBItemMetaField]
		public float probability;
	}
}
