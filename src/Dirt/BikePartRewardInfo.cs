/*
 * Database item for a bike part reward; through its explicit interface members it reports its type
 * and takes its display color from its rarity.
 */
namespace Vellatix.Dirt {
public class BikePartRewardInfo : DBItem, IRewardableItem, IUnique {
	[NotNullField]
	[DBItemMetaField]
	public ItemRarityInfo rarityInfo;
	
	[NotNullField]
	[DBItemMetaField]
	public RewardItemType type;
	
	RewardItemType IRewardableItem.type { get { return type; } }
	ItemColorInfo IRewardableItem.itemColorInfo { get { return rarityInfo.itemColorInfo; } }
	string IUnique.name { get { return name; } }
}
}
