/*
 * Adapts a Unity WheelCollider to the bike wheel base class. Stats set the inherited max speed and
 * motor force. Each DynamicUpdate feeds the input to the base class, copies its current motor and
 * brake values into the collider, and snaps the visual root to the collider's world pose.
 */
using Vellatix.Collections;
using UnityEngine;


namespace Vellatix.Dirt {
	public class BikeWheelCollider : BikePhysicalWheel, IBikeDynamicStat, IBikeDynamicComponent {

		public Transform visualRoot;

		[Header("Attrbute references")]
		public StatInfo speedAttribute;
		public StatInfo powerAttribute;

		WheelCollider _wheel;

		protected void Awake() {
			_wheel = GetComponent<WheelCollider>();
		}

		public void CalculateStats(BikeData bikeData) {
			maxSpeed = BikeUtils.GetStatValue(speedAttribute, bikeData);
			motorForce = BikeUtils.GetStatValue(powerAttribute, bikeData);
		}

		public void ReleaseStats() {
		}

		public void DynamicUpdate(BikeDynamicInput input) {
			motorInput = input.torque;
			brakeInput = input.brakes;

			_wheel.motorTorque = currentMotor;
			_wheel.brakeTorque = currentBrake;

			Vector3 pos;
			Quaternion rot;
			_wheel.GetWorldPose(out pos, out rot);

			visualRoot.position = pos;
			visualRoot.rotation = rot;
		}
	}
}
