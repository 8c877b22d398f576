
/*
 * View over an IRewardItemDescription that exposes its item, that item's color and its count range
 * for display bindings.
 */
namespace Vellatix.Dirt {
public class GUIItemViewIRewardItemDescription : GUIItemView {

	public IRewardItemDescription description {
		get { return GetItem<IRewardItemDescription>(); }
	}

	public DBItem rewardItemInfo {
		get { return description.rewardItem; }
	}

	public IRewardableItem rewardItem {
		// The cast throws if the described item does not implement IRewardableItem.
		get { return (IRewardableItem)rewardItemInfo; }
	}

	public ItemColorInfo rewardItemColorInfo {
		get { return rewardItem.itemColorInfo; }
	}

	public int minCount {
		get { return description.minCount; }
	}

	public int maxCount {
		get { return description.maxCount; }
	}

	/// <summary>
	/// A range of 2 to 5 counts as random; 3 to 3 does not.
	/// </summary>
	public bool hasRandomCount {
		get { return minCount != maxCount; }
	}
}
}
