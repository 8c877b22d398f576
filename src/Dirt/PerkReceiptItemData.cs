/*
 * Serializable entry pairing a required perk with its probability value.
 */
using System;
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
	[Serializable]
	public class PerkReceiptItemData
	{
		[NotNullField]
		[DBItemMetaField]
		public PerkInfo perkInfo;
		
		[DBItemMetaField]
		public float probability;
	}
}
