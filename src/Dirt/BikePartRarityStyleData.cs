/*
 * Serializable pairing of a part style with a rarity, both required metadata.
 */
using System;

namespace Vellatix.Dirt
{
	[Serializable]
	public class BikePartRarityStyleData
	{
		[NotNullField]
		[DBItemMetaField]
		public BikePartStyleInfo styleInfo;
		
		[NotNullField]
		[DBItemMetaField]
		public ItemRarityInfo rarityInfo;
	}
}
