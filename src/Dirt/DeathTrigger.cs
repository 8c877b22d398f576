/*
 * Kills the rider whose bike enters this trigger, ignoring colliders that belong to no bike and
 * riders already dead.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class DeathTrigger : global::Photon.MonoBehaviour
	{
		private void OnTriggerEnter(Collider other)
		{
			var bike = other.GetComponentInParent<BikeConstructor>();
			if (bike == null)
				return;
			var player = Ride.instance.players.FirstOrDefault(p => p.unit.bike == bike);
			if (player == null || player.stateData.dead)
				return;
			
			Ride.instance.PlayerDie(player);
		}
	}
}
