/*
 * Shows queued reward requests one after another. Each request runs its optional preShow job,
 * then, if its reward has items, an optional case popup followed by the items popup until it
 * closes, then its optional postShow job. The releasing flag stays set for the whole pass so a
 * second Release does not start a parallel one; requests enqueued meanwhile are taken by the
 * running loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
public class RewardQueue : MonoBehaviour {

	[NotNullField]
	public GUIPopupInfo rewardItemsPopup;

	[NotNullField]
	public GUIPopupInfo rewardCasePopup;
	
	bool _releasing;
	Queue<RewardShowRequest> _queue = new Queue<RewardShowRequest>();
	
	public bool releasing { get { return _releasing; } }
	
	public void AddReward(RewardShowRequest request, bool release) {
		_queue.Enqueue(request);
		if (release) {
			Release();
		}
	}
	
	public void Release() {
		if (!_releasing) {
			StartCoroutine(C_ReleaseQueue());
		}
	}
	
	IEnumerator C_ReleaseQueue() {
		_releasing = true;
		while (_queue.Count > 0) {
			var request = _queue.Dequeue();
			// Waits for the whole request before dequeuing the next, which keeps shows strictly in
			// order.
			yield return StartCoroutine(C_ReleaseShowRequest(request));
		}
		_releasing = false;
	}

	IEnumerator C_ReleaseShowRequest(RewardShowRequest request) {
		var gui = GUIPopups.instance;
		var rewardData = request.rewardData;
		
		if (request.preShow != null) {
			yield return request.preShow.AsYieldInstruction();
		}
		
		// A reward without items skips both popups but still runs preShow and postShow.
		if (rewardData.items.Any()) {
			if (rewardData.gameCaseInfo != null) {
				// The case popup is awaited only as far as Show's returned yield before the items
				// popup opens.
				yield return gui.Show(rewardCasePopup, ShowOptions.Force, rewardData.gameCaseInfo);
			}
			gui.Show(rewardItemsPopup, ShowOptions.Force, rewardData);
			// Polls each frame until the items popup's state is back to None, so postShow runs
			// only after it has closed.
			while (gui.GetState(rewardItemsPopup) != GUIModuleState.None) {
				yield return 0;
			}
		}
		
		if (request.postShow != null) {
			yield return request.postShow.AsYieldInstruction();
		}
		
	}
}
}
