/*
 * Holds the player's reward state: a lookup from each rewardable database item to its entry, built
 * once in Awake, and the list of rewards the server currently holds for the profile.
 * LoadServerRewards refills that list from the server, and ClaimServerReward removes a reward from
 * it once the server confirms the claim. Both return the command's coroutine so callers can yield
 * until the response is handled.
 */
using Vellatix.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
public class ProfileRewards : MonoBehaviour {

	[NotNullField]
	public GameServerCommandInfo loadServerRewardsCommand;
	
	[NotNullField]
	public GameServerCommandInfo claimServerRewardCommand;
	
	[NonSerialized]
	public List<ServerRewardData> currentServerRewards = new List<ServerRewardData>();
	
	/// <summary>
	/// Keyed by the item itself and filled only in Awake, so it covers the items the database
	/// returns at that moment.
	/// </summary>
	Dictionary<IRewardableItem, RewardItemEntry> _rewardItems = new Dictionary<IRewardableItem, RewardItemEntry>();
	
	void Awake() {
		var rewardItems = DB.GetItems().SelectOfType<IRewardableItem>();
		foreach (var item in rewardItems) {
			var cardEntry = new RewardItemEntry(item);
			_rewardItems.Add(item, cardEntry);
		}
	}
	
	public RewardItemEntry GetRewardItemEntry(IRewardableItem item) { return _rewardItems.GetValue(item); }
	
	public Coroutine LoadServerRewards() {
		var command = GameServer.instance.CreateCommand(loadServerRewardsCommand);
		// Sends the profile's language setting text along with the request.
		command.data.Set("language", Profile.instance.languageSettingInfo.text);
		command.callback = () => {
			// On a failed result the current list is left as it was.
			if (command.GetResultFlag()) {
				var serverRewards = command.result.GetDecodings<ServerRewardData>("rewards");
				// The field keeps referring to the same list object, so code holding
				// currentServerRewards sees the new contents.
				currentServerRewards.SetItems(serverRewards);
			}
		};
		return command.start();
	}

	public Coroutine ClaimServerReward(string rewardId) {
		var command = GameServer.instance.CreateCommand(claimServerRewardCommand);
		command.data.Set("rewardId", rewardId);
		command.callback = () => {
			if (command.GetResultFlag()) {
				// The reward leaves the list only after the server confirms; a failed claim keeps
				// it there.
				currentServerRewards.RemoveAll(r => r.id == rewardId);
			}
		};
		return command.start();
	}
	
}
}
