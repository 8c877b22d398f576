/*
 * Action that asks ProfileRewards to reload the server's pending rewards and waits for that
 * request to finish.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions {
public class AppActionUpdateServerRewards : AppActionCoroutine {
	protected override IEnumerator C_Action() {
		var profileRewards = AppModules.GetInstance<ProfileRewards>();
		yield return profileRewards.LoadServerRewards();
	}
}
}
