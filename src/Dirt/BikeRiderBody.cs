/*
 * Watches the rider's collisions. A hit on any layer other than Layer.Floor schedules
 * OnLocalPlayerDie for the end of the frame, and that returns early when no BikeDynamic parent was
 * found.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class BikeRiderBody : MonoBehaviour
	{
		[SerializeField]
		Transform		_centerOfMass;
		BikeDynamic		_dynamic;

		void Start ()
		{
			_dynamic = GetComponentInParent<BikeDynamic> ();
		}

		void OnCollisionEnter (Collision coll)
		{
			if (coll.gameObject.layer != Layer.Floor) {
				this.WaitForEndOfFrame (OnLocalPlayerDie);
			}
		}

		void OnLocalPlayerDie ()
		{
			if (_dynamic == null) {
				return;
			}
			
			if(Ride.instance != null){
				Debug.LogWarning ("Update method");
			}
		}

		void Die ()
		{
			Destroy (this.gameObject);
		}
	}
}
