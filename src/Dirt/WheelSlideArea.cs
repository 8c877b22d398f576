/*
 * Sets slideForce on wheels whose rigidbody enters this trigger and resets it to zero when they
 * leave.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class WheelSlideArea : MonoBehaviour
	{
		public float slideForce;

		private void OnTriggerEnter(Collider coll)
		{
			BikeWheelGMP wheel;
			if (!GetSlideTarget(coll, out wheel))
				return;
			UpdateSlide(wheel, slideForce);
		}
		private void OnTriggerExit(Collider coll)
		{
			BikeWheelGMP wheel;
			if (!GetSlideTarget(coll, out wheel))
				return;
			UpdateSlide(wheel, 0f);
		}
		private static bool GetSlideTarget(Collider coll, out BikeWheelGMP wheel)
		{
			wheel = null;
			Rigidbody rigidbody = coll.attachedRigidbody;
			// Colliders without a rigidbody, or whose rigidbody has no BikeWheelGMP, are ignored
			// on both enter and exit.
			if (!rigidbody)
				return false;
			wheel = rigidbody.GetComponent<BikeWheelGMP>();
			return wheel != null;
		}
		private static void UpdateSlide(BikeWheelGMP wheel, float slideForce)
		{
			wheel.slideForce = slideForce;
		}
	}
}
