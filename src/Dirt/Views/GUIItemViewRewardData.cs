/*
 * View over a RewardData that refreshes when one of its own items is opened; currentRewardItem is
 * the first item not yet opened, or null once all are.
 */
using System.Linq;

namespace Vellatix.Dirt.Views {
public class GUIItemViewRewardData : GUIItemView {
	
	
	public RewardData rewardData { get { return GetItem<RewardData>(); } }
	public bool opened { get { return rewardData.opened; } }
	public RewardItemData[] items { get { return rewardData.items; } }
	public RewardItemData currentRewardItem { get { return items.FirstOrDefault(i => !i.opened); } }

	/// <summary>
	/// Subscribes only while enabled, so openings during a disabled period cause no refresh.
	/// </summary>
	void OnEnable() {
		Rewards.itemOpened += OnItemOpened;
	}
	
	void OnDisable() {
		Rewards.itemOpened -= OnItemOpened;
	}

	void OnItemOpened(RewardItemData itemData) {
		if (itemData.parent == rewardData) {
			OnBehaviourUpdated();
		}
	}
}
}
