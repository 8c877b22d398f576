/*
 * Plays a random one of the configured clips at this object's position when an incoming
 * collision's relative speed is greater than _minVelocity.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class SoundHit: MonoBehaviour {
		
		#region Fields
		[SerializeField]
		private float _minVelocity;
		[SerializeField]
		private AudioClip[] _sounds;
		#endregion

		#region Messages
		void OnCollisionEnter(Collision coll) {
			// Comparing squared values gives the same result as comparing speeds, without a square
			// root.
			if (coll.relativeVelocity.sqrMagnitude > _minVelocity * _minVelocity) {
				SfxQueue.PlayClipAtPoint(_sounds, transform.position);
			}
		}
		#endregion
		
	}
	
}
