/*
 * Serializable entry tying a rarity to a bike part and one of its styles, all three required
 * metadata.
 */
using System;

namespace Vellatix.Dirt
{
	[Serializable]
	public class BikePartReceiptModelData
	{
		[NotNullField]
		[DBItemMetaField]
		public ItemRarityInfo rarityInfo;
		
		[NotNullField]
		[DBItemMetaField]
		public BikePartInfo partInfo;
		
		[NotNullField]
		[DBItemMetaField]
		public BikePartStyleInfo styleInfo;
	}
}
