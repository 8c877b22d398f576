/*
 * Currency item view exposing the item's rewards, typed as ShopItemCurrency.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewShopItemCurrency : GUIItemViewShopItem
	{
		public ShopItemCurrency shopItem
		{
			get
			{
				return this.GetItem< ShopItemCurrency >();
			}
		}

		public CustomRewardData[] rewards
		{
			get
			{
				return shopItem.rewards;
			}
		}

		public CustomRewardData mainReward
		{
			get
			{
				// Needs at least one reward; an empty array throws here.
				return rewards[ 0 ];
			}
		}

		public void Buy()
		{
			
		}
	}
}
