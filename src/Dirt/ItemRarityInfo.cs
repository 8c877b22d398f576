/*
 * Rarity database item with an integer index and linked color info, titled from Title.
 */
namespace Vellatix.Dirt {
	[DBText("Title")]
	public class ItemRarityInfo: DBItem {
		#region Fields
		[DBItemMetaField]
		public int index;
		[NotNullField]
		public ItemColorInfo itemColorInfo;
		#endregion
	}

}
