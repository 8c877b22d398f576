/*
 * Waits until the ride starts, then until the local player's progress reaches target or the player
 * finishes. After that it runs the target action and waits for it, unless the ride was quit.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions
{
	public class RideActionWaitLocalPlayerProgress : AppActionCoroutine
	{
		public AppAction	targetAction;
		public float		target;


		protected override IEnumerator C_Action()
		{
			Ride ride = Ride.instance;
			while (ride != null && !ride.isRideStarted)
				yield return 0;

			var localPlayerData = ride.SafeGet(r => r.localPlayer.stateData);
			while (ride != null && localPlayerData.rideProgress < target && !localPlayerData.finished)
				yield return 0;

			if (ride != null && !ride.isRideQuited)
			{
				targetAction.StartAction();
				while (targetAction.executing)
					yield return 0;
			}
		}
	}
}
