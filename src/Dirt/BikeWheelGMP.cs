/*
 * Passes motor, brake, drag and slide values to a MotoWheelCustom component on the same object and
 * reports that component's rpm. UpdateWheel is not a Unity message, so other code must call it
 * each step.
 */
using Vellatix.MotoPhysics;
using UnityEngine;

namespace Vellatix.Dirt {

	public class BikeWheelGMP: BikePhysicalWheel {
		#region Fields
		public AnimationCurve powerAttenuationCurve;
		public AnimationCurve brakeAttenuationCurve;
		public float dragForce;
		public float slideForce;
		#endregion
		
		#region Properties
		private MotoWheelCustom _wheel;
		#endregion
		
		#region Metods
		public override float rpm {
			get { return _wheel.rpm; }
		}
		#endregion

		#region Helpers
		protected override void Init() {
			_wheel = GetComponent<MotoWheelCustom>();
		}

		public void UpdateWheel() {
			// Uses only the world-space Z component of velocity, taken as an absolute value.
			float speed = Mathf.Abs(rigidbody.velocity.z);
			// Speed as a 0..1 fraction of maxSpeed; the curve value is subtracted from 1. For
			// example, a curve value of 0.25 with currentMotor 40 gives a power of 30.
			float v = Mathf.InverseLerp(0f, maxSpeed, speed);
			float kMotor = powerAttenuationCurve.Evaluate(v);
			float power = (1f - kMotor) * currentMotor;
			_wheel.UpdatePower(power);

			float kBrake = brakeAttenuationCurve.Evaluate(v);
			float brakePower = (1f - kBrake) * currentBrake;
			_wheel.UpdateBrake(brakePower);

			_wheel.UpdateDrag(dragForce);
			_wheel.UpdateSlide(slideForce);
		}
		#endregion
				
	}

}
