/*
 * Keeps fetching the ride reward until one is held, logging an error if every attempt fails.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class RideActionWaitForRewards : AppActionCoroutine
	{
		public	int maxAttempts = 5;


		protected override IEnumerator C_Action()
		{
			RideReward rideReward = Ride.GetModule<RideReward>();
			if (rideReward == null) yield break;

			// With maxAttempts 5, GetRewards runs at most five times.
			for (int attempts = maxAttempts; attempts > 0 && !rideReward.hasReward; attempts--)
				yield return rideReward.GetRewards();

			if (rideReward.hasReward == false)
				Debug.LogError("Could not take ride reward");
		}
	}
}
