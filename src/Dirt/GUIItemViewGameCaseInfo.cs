/*
 * View over a case item that exposes the case's reward description, its item and bike part rarity
 * lists, and its skip-timer ad target. Every getter recomputes from the current item, so the
 * values follow the view's item.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Ads;

namespace Vellatix.Dirt
{
	public class GUIItemViewGameCaseInfo : GUIItemView
	{
		public GameCaseInfo info
		{
			get { return GetItem<GameCaseInfo>(); }
		}
		public RewardDescription rewardDescription
		{
			get { return GameCases.GetCaseRewardDescription (info); }
		}
		public RewardItemDescription[] rewardDescriptionItems
		{
			get { return rewardDescription.items; }
		}
		public BikePartRarityDescription[] rewardDescriptionBikePartRarities
		{
			get { return rewardDescription.bikePartRarities; }
		}

		public AdsTargetInfo skipTimerAds
		{
			get { return info.skipTimerAds; }
		}
		public bool hasSkipTimerAds
		{
			get { return skipTimerAds != null; }
		}
	}
}
