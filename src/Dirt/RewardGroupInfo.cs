/*
 * Database item for a reward made of other rewardable items, each with a probability; it carries
 * its own type and color. RewardDescriptionUtils flattens these groups recursively into their leaf
 * items.
 */
using Vellatix.Json;
using System;
using UnityEngine;

namespace Vellatix.Dirt {
public class RewardGroupInfo : DBItem, IRewardableItem, IUnique {
	
	[NotNullField]
	[NotEmptyFiled]
	[DBItemMetaField]
	public RewardGroupItemData[] items;

	[NotNullField]
	[DBItemMetaField]
	public RewardItemType type;
	
	[NotNullField]
	public ItemColorInfo itemColorInfo;
	
	RewardItemType IRewardableItem.type { get { return type; } }
	ItemColorInfo IRewardableItem.itemColorInfo { get { return itemColorInfo; } }
	string IUnique.name { get { return name; } }
}

[Serializable]
public class RewardGroupItemData {
	
	/// <summary>
	/// May be another RewardGroupInfo, which nests groups.
	/// </summary>
	[NotNullField]
	[DBItemMetaField]
	[PolymorphValue(typeof(IRewardableItem))]
	public DBItem item;
	
	[DBItemMetaField]
	public int probability;
}
}
