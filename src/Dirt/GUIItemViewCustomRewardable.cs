/*
 * Exposes the reward list of an IRewardableSource item and two flags derived from its length.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt {
public class GUIItemViewCustomRewardable : GUIItemView
{
	public CustomRewardData[] rewardItems {
		get {
			return GetItem<IRewardableSource>().rewardItems;
		}
	}

	public bool hasMainReward {
		get {
			// There is a main reward only for exactly one reward; with two or more, hasRewards is
			// true but mainReward is null.
			return rewardItems.Length == 1;
		}
	}

	public CustomRewardData mainReward {
		get {
			return !hasMainReward ? null : rewardItems[0];
		}
	}

	public bool hasRewards {
		get {
			return rewardItems.Length > 0;
		}
	}
}
}
