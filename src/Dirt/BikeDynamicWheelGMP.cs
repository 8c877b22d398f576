/*
 * Drives the BikeWheelGMP on the same object. CalculateStats reads speed, power and reverse
 * smoothing time from bike data, and ReleaseStats pushes speed and power to the wheel as max speed
 * and motor force. Each DynamicUpdate passes motor and brake input to the wheel and then calls
 * UpdateWheel.
 */
using UnityEngine;
using Vellatix.Collections;

namespace Vellatix.Dirt {
	[RequireComponent(typeof(BikeWheelGMP))]
	public class BikeDynamicWheelGMP : MonoBehaviour, IBikeDynamicStat, IBikeDynamicComponent {
		[Header("Attrbute references")]
		public StatInfo speedAttribute;
		public StatInfo powerAttribute;
		public StatInfo smoothBackTorqueTimeInfo;

		[Header("Current attributes")]
		public float maxSpeed;
		public float maxPower;
		public float smoothBackTorqueTime;

		BikeWheelGMP _wheel;
		Rigidbody _wheelRB;

		float _backTorqueTime;

		void Awake() {
			_wheel = GetComponent<BikeWheelGMP>();
			_wheelRB = _wheel.GetComponent<Rigidbody>();
		}

		public void CalculateStats(BikeData bikeData) {
			maxSpeed = BikeUtils.GetStatValue(speedAttribute, bikeData);
			maxPower = BikeUtils.GetStatValue(powerAttribute, bikeData);
			smoothBackTorqueTime = BikeUtils.GetStatValue(smoothBackTorqueTimeInfo, bikeData);
		}

		public void ReleaseStats() {
			_wheel.maxSpeed = maxSpeed;
			_wheel.motorForce = maxPower;
		}

		public void DynamicUpdate(BikeDynamicInput input) {
			var torque = input.torque;

			if(torque < 0) {
				_backTorqueTime += Time.fixedDeltaTime;
				// Reverse ignores the input's size and ramps from 0 to -1 over
				// smoothBackTorqueTime; e.g. held for 0.2 s with a 0.4 s time gives -0.5.
				torque = -Mathf.Clamp01(_backTorqueTime / smoothBackTorqueTime);
			} else {
				_backTorqueTime = 0;
			}
			
			_wheel.motorInput = torque;
			_wheel.brakeInput = input.brakes;
			_wheel.UpdateWheel();
		}
	}
}
