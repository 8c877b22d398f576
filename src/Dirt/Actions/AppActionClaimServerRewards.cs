/*
 * Turns each reward the server holds for the profile into a queued reward show: an optional text
 * popup appears before the reward popup, and the reward is claimed on the server after it. The
 * action's coroutine then waits until the reward queue has finished showing everything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt.Actions {
public class AppActionClaimServerRewards : AppActionCoroutine {
	[NotNullField]
	public GUIPopupInfo messagePopup;
	
	protected override IEnumerator C_Action() {
		var profileRewards = AppModules.GetInstance<ProfileRewards>();
		var serverRewards = profileRewards.currentServerRewards;
		// With no pending rewards the action ends at once and nothing is queued.
		if (!serverRewards.Any()) {
			yield break;
		}
		var rewardsModule = AppModules.GetInstance<Rewards>();
		
		foreach (var serverReward in serverRewards) {
			rewardsModule.AddRewardToQueue(new RewardShowRequest {
				rewardData = serverReward.rewardData,
				preShow = new AsyncJobCoroutine(this, C_ShowText(serverReward)),
				postShow = new AsyncJobCoroutine(this, C_ClaimReward(serverReward)),
			});
		}
		
		// Polls each frame while the queue is releasing, so the action completes only after the
		// last queued show has run.
		while (rewardsModule.showingRewards) {
			yield return 0;
		}
	}
	
	IEnumerator C_ShowText(ServerRewardData serverReward) {
		var popups = GUIPopups.instance;
		var text = serverReward.text;
		// Empty or null text skips the popup entirely; a reward's own customPopup is used when
		// set, otherwise messagePopup.
		if (!string.IsNullOrEmpty(text)) {
			var textPopup = serverReward.customPopup ?? messagePopup;
			yield return popups.Show(textPopup, ShowOptions.Force, serverReward.text);
			while (popups.IsShowed(textPopup)) {
				yield return 0;
			}
		}
	}
	
	IEnumerator C_ClaimReward(ServerRewardData serverReward) {
		var profileRewards = AppModules.GetInstance<ProfileRewards>();
		yield return profileRewards.ClaimServerReward(serverReward.id);
	}
}
}
