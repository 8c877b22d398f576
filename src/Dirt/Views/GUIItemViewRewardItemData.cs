/*
 * View over a single reward item; Open marks the item opened through the Rewards module, and the
 * itemOpened event that follows comes back here to refresh the view and raise itemOpen.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt.Views {
public class GUIItemViewRewardItemData : GUIItemView {
	
	public RewardItemData rewardItemData { get { return GetItem<RewardItemData>(); } }
	public bool opened { get { return rewardItemData.opened; } }
	public int count { get { return rewardItemData.count; } }
	public ItemColorInfo itemColorInfo { get { return rewardItemData.itemColorInfo; } }
	public DBItem rewardInfo { get { return rewardItemData.rewardInfo; } }
	public object rewardItem { get { return rewardItemData.rewardItem; } }

	public event Action itemOpen;
	
	void OnEnable() {
		Rewards.itemOpened += OnItemOpened;
	}
	
	void OnDisable() {
		Rewards.itemOpened -= OnItemOpened;
	}
	
	void OnItemOpened(RewardItemData itemData) {
		// Compared by reference, so only views showing this exact item react.
		if (itemData == rewardItemData) {
			OnBehaviourUpdated();
			itemOpen.SafeInvoke();
		}
	}

	/// <summary>
	/// Rewards ignores items already opened, so itemOpen is raised only on the first call for an
	/// item.
	/// </summary>
	public void Open() {
		AppModules.GetInstance<Rewards>().OpenRewardItem(rewardItemData);
	}
}
}
