/*
 * Pins this Rigidbody to the world position of its joint's connected anchor on the connected body.
 * It does this once in Awake and again on every physics step. It needs a Joint with a connected
 * body and a Rigidbody on the same object.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class FixJointPosition: MonoBehaviour {
		
		#region Properties
		private Joint _joint;
		private Rigidbody _rigidbody;
		private Transform _connectedBody;
		#endregion

		#region Messages
		void Awake() {
			_joint = GetComponent<Joint>();
			_rigidbody = GetComponent<Rigidbody>();
			_connectedBody = _joint.connectedBody.transform;
			FixPosition();
		}
		#endregion
		
		#region API
		public void FixPosition() {
			// The anchor is stored in the connected body's local space, so it is converted to
			// world space before the body is moved there.
			Vector3 connectedAnchor = _connectedBody.TransformPoint(_joint.connectedAnchor);
			_rigidbody.MovePosition(connectedAnchor);
		}
		#endregion
		
		#region Messages
		void FixedUpdate() {
			FixPosition();
		}
		#endregion
		
	}
	
}
