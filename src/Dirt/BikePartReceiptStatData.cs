/*
 * Serializable stat entry for one rarity, with base, random and upgrade amounts for the named
 * stat, all stored as metadata fields.
 */
using System;
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
	[Serializable]
	public class BikePartReceiptStatData
	{		
		[NotNullField]
		[DBItemMetaField]
		public ItemRarityInfo rarity;
		
		[NotNullField]
		[DBItemMetaField]
		public StatInfo stat;
		
		[DBItemMetaField]
		public float baseValue;
		[DBItemMetaField]
		public float randomValue;
		[DBItemMetaField]
		public float upgradeValue;
	}
}
