/*
 * Exposes a CustomRewardData item to the GUI. This covers its count, the rewarded DB item cast to
 * IRewardableItem, that item's colour info and type, and a title built from the count by the
 * item's ProfileRewards entry.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
public class GUIItemViewCustomRewardData : GUIItemView
{
	public CustomRewardData rewardData {
		get {
			return GetItem<CustomRewardData>();
		}
	}

	public DBItem rewardItem {
		get {
			return rewardData.item;
		}
	}

	public IRewardableItem rewardableItem {
		get {
			// The cast throws InvalidCastException if the rewarded item does not implement
			// IRewardableItem.
			return (IRewardableItem)rewardItem;
		}
	}

	public RewardItemEntry itemEntry {
		get {
			return AppModules.GetInstance<ProfileRewards>().GetRewardItemEntry(rewardableItem);
		}
	}

	public string title {
		get {
			return itemEntry.GetTitle(count);
		}
	}

	public ItemColorInfo rewardItemColorInfo {
		get {
			return rewardableItem.itemColorInfo;
		}
	}

	public RewardItemType rewardType {
		get {
			return rewardableItem.type;
		}
	}

	public int count {
		get {
			return rewardData.count;
		}
	}

	public bool hasMany {
		get {
			// True only for counts of 2 or more; a count of 1 gives false.
			return count > 1;
		}
	}
}
}
