/*
 * Drives a wheel through its HingeJoint motor in each physics step. Braking takes priority: any
 * positive brake torque holds the wheel at zero target velocity; otherwise positive motor torque
 * spins it freely toward maxSpeed, and with neither the motor is turned off. Init needs a
 * HingeJoint with a connected body and a Rigidbody on the same object. After Die destroys the
 * joint, FixedUpdate does nothing.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class BikePhysicalWheelHingeJoint: BikePhysicalWheel {
		#region Fields
		[SerializeField]
		private bool _autoFixPosition;
		#endregion
		
		#region Properties
		private HingeJoint _joint;
		private Rigidbody _rigidbody;
		private Transform _connectedBody;
		private float _brakeTorque;
		private float _motorTorque;
		#endregion
		
		#region Messages
		protected override void Init() {
			_joint = GetComponent<HingeJoint>();
			_rigidbody = GetComponent<Rigidbody>();
			// Throws if the joint has no connected body.
			_connectedBody = _joint.connectedBody.transform;
		}
		#endregion
		
		#region API
		protected override void OnDie() {
			Destroy(_joint);
		}
		#endregion

		#region Messages		
		void FixedUpdate() {
			// Unity's destroyed-object check makes this false once OnDie has removed the joint.
			if (!_joint) {
				return;
			}
			JointMotor motor = new JointMotor();
			// Raw inputs are used here without the clamping done in currentMotor and currentBrake.
			_brakeTorque = brakeInput * brakeForce;
			_motorTorque = motorInput * motorForce;
			if (_brakeTorque > 0) {
				motor.force = _brakeTorque * brakeFactor;
				motor.freeSpin = false;
				motor.targetVelocity = 0f;
				_joint.motor = motor;
				_joint.useMotor = true;
			} else if (_motorTorque > 0) {
				motor.force = _motorTorque * motorFactor;
				motor.freeSpin = true;
				// HingeJoint motor target velocity is in degrees per second, so maxSpeed is read
				// here as a rate in deg/s.
				motor.targetVelocity = maxSpeed;
				_joint.motor = motor;
				_joint.useMotor = true;
			} else {
				_joint.useMotor = false;
			}
			if (_autoFixPosition) {
				FixPosition();
			}
		}
		#endregion
		
		#region Helper
		public float maxRpm {
			// Treats maxSpeed as degrees per second: 720 / 360 = 2 revolutions per second, × 60 =
			// 120 rpm.
			get { return maxSpeed / 360f * 60f; }
		}
		
		void FixPosition() {
			// Snaps the wheel body onto the world position of the joint's connected anchor so it
			// cannot drift from its mount.
			Vector3 connectedAnchor = _connectedBody.TransformPoint(_joint.connectedAnchor);
			_rigidbody.MovePosition(connectedAnchor);
		}
		#endregion

	}

}
