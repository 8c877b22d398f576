/*
 * What disassembling a bike part gives, as the server sends it: {"reward": {"rewardItems": [...]}},
 * the reward in the form Rewards.DecodeRewardData reads. The description is built from that reward.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public class BikePartDisassembleData : IJsonDecoding {
		public bool hasReward;
		public RewardData rewardData;
		public RewardDescription rewardDescription;

		public void Decode(IDictionary<string, object> jsonObject) {
			rewardData = Rewards.DecodeRewardData(jsonObject.GetChildOrCreate("reward"));
			hasReward = rewardData.items.Length > 0;
			rewardDescription = RewardDescriptionUtils.CreateDescription(rewardData);
		}
	}
}
