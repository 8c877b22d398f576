/*
 * Bike bundle view that hides the base shopItem with a ShopItemBikeBundle-typed version. It
 * forwards the bundle's bike, parts, reward description, rarity, division and title key for
 * display.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewShopItemBikeBundle : GUIItemViewShopItem
	{
		public ShopItemBikeBundle shopItem
		{
			get
			{
				return this.GetItem<ShopItemBikeBundle>();
			}
		}

        public BikeData bundleBike
        {
            get
            {
                return shopItem.bikeData;
            }
        }

		public RewardDescription rewardDescription
		{
			get
			{
				return shopItem.rewardDescription;
			}
		}

		public BikePartData[] bundleBikeParts
		{
			get
			{
				return shopItem.bikeParts;
			}
		}

		public ItemRarityInfo rarityInfo
		{
			get
			{
				return shopItem.rarity;
			}
		}

		public GameDivisionInfo divisionInfo
		{
			get
			{
				return shopItem.division;
			}
		}

		public ItemColorInfo rarityColorInfo
		{
			get
			{
				// Goes through rarityInfo, so the bundle needs a rarity set.
				return rarityInfo.itemColorInfo;
			}
		}
        
        public string titleTextKey
        {
            get
            {
                return shopItem.titleTextKey;
            }
        }
	}
}
