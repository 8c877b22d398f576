/*
 * Trigger zone that gives an entering wheel's BikeWheelFX this zone's material as active dirt and
 * resets it on exit. When no material is set, it falls back to the renderer's shared material.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class WheelDirtZone : MonoBehaviour
	{
		public Material targetMaterial;

		void Start ()
		{
			if (targetMaterial == null && GetComponent<Renderer> () != null)
				targetMaterial = GetComponent<Renderer> ().sharedMaterial;
		}
		void OnTriggerEnter (Collider coll)
		{
			var wheelFX = coll.GetComponent<BikeWheelFX> ();
			if (wheelFX != null) {
				wheelFX.SetActiveDirt (targetMaterial);
			}
		}
		void OnTriggerExit (Collider coll)
		{
			var wheelFX = coll.GetComponent<BikeWheelFX> ();
			if (wheelFX != null) {
				wheelFX.ResetActiveDirt ();
			}
		}
	}
}
