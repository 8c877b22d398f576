/*
 * Decodes a server reward from JSON, where id, type and text default to empty strings. rewardData
 * is decoded from the reward child and customPopup is read from popup.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class ServerRewardData : IJsonDecoding
	{
		public string	id;
		public string	type;
		public string	text;
		public RewardData	rewardData;
		public GUIPopupInfo	customPopup;

		public void Decode(IDictionary<string, object> jsonObject)
		{
			id = jsonObject.GetString("id", string.Empty);
			type = jsonObject.GetString("type", string.Empty);
			text = jsonObject.GetString("text", string.Empty);
			rewardData = Rewards.DecodeRewardData(jsonObject.GetChildOrCreate("reward"));
			customPopup = jsonObject.GetDBItem<GUIPopupInfo>("popup", null);
		}
	}
}
