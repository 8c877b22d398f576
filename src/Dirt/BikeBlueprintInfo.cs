/*
 * Database item for a bike blueprint that gives its reward type, its item color and its base name
 * through explicit IRewardableItem and IUnique interface members.
 */
namespace Vellatix.Dirt
{
	[DBText("Title")]
	[DBItemMetaClass]
	public class BikeBlueprintInfo : DBItem, IRewardableItem, IUnique
	{
		[NotNullField]
		[DBItemMetaField]
		public RewardItemType type;
		
		[NotNullField]
		public ItemColorInfo itemColorInfo;

        RewardItemType IRewardableItem.type
        {
            get { return type; }
        }

        ItemColorInfo IRewardableItem.itemColorInfo
        {
            get { return itemColorInfo; }
        }

        string IUnique.name
        {
            get { return base.name; }
        }
    }
}
