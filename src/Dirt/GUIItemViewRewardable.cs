/*
 * Exposes an item's currency rewards. mainReward reads index 0, so it needs at least one reward.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIItemViewRewardable : GUIDBItemView
	{
		public CurrencyRewardData[] rewards { get { return GetItem<ICurrencyRewardableSource>().rewardCurrencies; } }
		public CurrencyRewardData mainReward { get { return rewards[0]; } }
    }
}
