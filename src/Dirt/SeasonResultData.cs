/*
 * Holds a finished season's outcome for the player, decoded from a server item. The reward
 * description is built from the rewards at each reload, so it always matches them.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class SeasonResultData : ServerItem
	{
		public int index;
		public int rating;
		public int dropRating;
		public CustomRewardData[] rewards;
		public RewardDescription rewardDescription;
		
		public override void Reload(IDictionary<string, object> jsonObject)
		{
			// -1 when seasonNumber is absent.
			index = jsonObject.GetInt32("seasonNumber", -1);
			rating = jsonObject.GetInt32("rating", 0);
			dropRating = jsonObject.GetInt32("dropRating", 0);
			rewards = jsonObject.GetDecodings<CustomRewardData>("rewards").ToArray();
			rewardDescription = RewardDescriptionUtils.CreateDescription(rewards);
		}
	}
}
