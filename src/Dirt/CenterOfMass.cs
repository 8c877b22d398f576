/*
 * Sets the Rigidbody's center of mass to the marker transform's position, converted into this
 * object's local space. Awake applies it only once, so UpdateCenterOfMass must be called again
 * after the marker moves.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class CenterOfMass: MonoBehaviour {
		
		#region Fields
		[SerializeField]
		private Transform _centerOfMass;
		#endregion
		
		#region Properties
		private Rigidbody _rigidbody;
		#endregion

		#region Messages
		void Awake() {
			_rigidbody = GetComponent<Rigidbody>();
			UpdateCenterOfMass();
		}
		#endregion
		
		#region API
		public void UpdateCenterOfMass() {
			_rigidbody.centerOfMass = transform.InverseTransformPoint(_centerOfMass.position);
		}
		#endregion
		
	}
	
}
