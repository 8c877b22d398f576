/*
 * Serializable pairing of a rarity item with a float value.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt {

	[Serializable]
	public class PerkRarityData {

		#region Fields
		[DBItemMetaField, NotNullField]
		public ItemRarityInfo rarityInfo;
		[DBItemMetaField]
		public float value;
		#endregion
		
	}

}
