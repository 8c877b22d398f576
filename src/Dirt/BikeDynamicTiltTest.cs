/*
 * Turns the tilt input and changes in forward speed into pitch torque on the bike's rigidbody each
 * physics step, and slides the rider joint target between a back and a forward position.
 * CalculateStats fills the public power and time fields from bike data. DynamicUpdate then reads
 * those fields and the wheel ground state from the IBikeDynamic component on the same object. Each
 * step applies, in order, an optional acceleration torque shaped by the curve, a ramped tilt
 * torque, and a damping torque against the current spin.
 */
using UnityEngine;
using Vellatix.Collections;

namespace Vellatix.Dirt {
	[RequireComponent(typeof(Rigidbody))]
	public class BikeDynamicTiltTest : MonoBehaviour, IBikeDynamicStat, IBikeDynamicComponent {
		[Header("Attrbute references")]
		[NotNullField] public StatInfo leftTiltInfo;
		[NotNullField] public StatInfo rightTiltInfo;
		[NotNullField] public StatInfo smoothLeftTiltInfo;
		[NotNullField] public StatInfo smoothRightTiltInfo;
		[NotNullField] public StatInfo accelerationTiltInfo;

		[Header("Current attributes")]
		public float leftTiltPower;
		public float rightTiltPower;
		public float smoothLeftTiltTime;
		public float smoothRightTiltTime;
		public float maxDeltaSpeed;
		public float accelerationTilt;

		[SerializeField] AnimationCurve _accelerationTiltCurve;
		[SerializeField] Vector3 _riderPositionBack = new Vector3(0, 0.2f, -0.4f);
		[SerializeField] Vector3 _riderPositionForward = new Vector3(0, 0.2f, 0.4f);
		[SerializeField] ConfigurableJoint _riderJoint;

		Rigidbody _rigidbody;
		IBikeDynamic _bike;
		float _tiltTime;
		float _prevSpeed;
		float _deltaSpeed;
		float _powerFactor;
		
		void Awake() {
			_rigidbody = GetComponent<Rigidbody>();
			_bike = GetComponent<IBikeDynamic>();

			var rbs = GetComponents<Rigidbody>();
			foreach(var rb in rbs) {
				// Every Rigidbody on this GameObject gets drag 0.1, overriding its inspector
				// value.
				rb.drag = 0.1f;
			}
		}

		public void CalculateStats(BikeData bikeData) {
			leftTiltPower = BikeUtils.GetStatValue(leftTiltInfo, bikeData);
			rightTiltPower = BikeUtils.GetStatValue(rightTiltInfo, bikeData);
			smoothLeftTiltTime = BikeUtils.GetStatValue(smoothLeftTiltInfo, bikeData);
			smoothRightTiltTime = BikeUtils.GetStatValue(smoothRightTiltInfo, bikeData);
			accelerationTilt = BikeUtils.GetStatValue(accelerationTiltInfo, bikeData);
		}

		public void ReleaseStats() {

		}

		public void DynamicUpdate(BikeDynamicInput input) {
			float tilt = input.tilt;
			
			// _tiltTime grows while any tilt is held and resets to zero on release, so each new
			// press ramps in from nothing.
			if(Mathf.Abs(tilt) > 0) {
				_tiltTime += Time.fixedDeltaTime;
			} else {
				_tiltTime = 0;
			}

			var frontWheel = _bike.frontWheel;
			var rearWheel = _bike.rearWheel;

			// Negative tilt while the rear wheel is grounded is cut to a quarter, so full input of
			// -1 becomes -0.25.
			if(tilt < 0 && rearWheel.isGrounded) {
				tilt *= 0.25f;
			}

			var smoothTime = tilt < 0 ? smoothLeftTiltTime : smoothRightTiltTime;
			// Ramp-in: with a 0.5 s smoothing time and tilt held for 0.25 s the factor is 0.5, and
			// it stays at 1 once the hold time passes the smoothing time.
			tilt *= Mathf.Clamp01(_tiltTime / smoothTime);
			
			var speed = _rigidbody.velocity.z;
			// Change in world z velocity since the previous step, which stands in for forward
			// acceleration.
			var deltaSpeed = speed - _prevSpeed;
			_prevSpeed = speed;
			_deltaSpeed = deltaSpeed;

			// CalculateStats does not set maxDeltaSpeed, so its inspector value decides; zero or
			// less turns this torque off, which also keeps the division below from dividing by
			// zero.
			var doAccelerationTilt = maxDeltaSpeed > 0 && input.torque > 0 && _bike.rearWheel.isGrounded;
			if(doAccelerationTilt) {
				// The curve gets the speed change as a fraction of maxDeltaSpeed, and the sign
				// puts the direction back; e.g. a delta of -0.05 with a max of 0.1 evaluates the
				// curve at 0.5 and negates the result.
				var powerFactor = _accelerationTiltCurve.Evaluate(Mathf.Abs(deltaSpeed) / maxDeltaSpeed) * Mathf.Sign(deltaSpeed);
				_powerFactor = powerFactor;
				_rigidbody.AddTorque(new Vector3(-powerFactor * accelerationTilt, 0, 0), ForceMode.VelocityChange);
			}

			if(Mathf.Abs(tilt) > 0) {
				var maxTilt = tilt < 0 ? leftTiltPower : rightTiltPower;
				var angularVelocity = _rigidbody.angularVelocity.x;

				// The torque fades as x angular velocity nears maxTilt; e.g. spin 2 with maxTilt 4
				// gives 0.5, spin at or above maxTilt gives 0, and a negative spin clamps to 1.
				var powerFactor = Mathf.Clamp01(1 - angularVelocity / maxTilt);

				_rigidbody.AddTorque(new Vector3(tilt * maxTilt * powerFactor, 0, 0), ForceMode.VelocityChange);
			}

			var angularAcceleration = _rigidbody.angularVelocity;
			// Adds a velocity change opposite the current spin, sized by the squared angular
			// speed; e.g. 0.5 rad/s gives 0.25. A zero spin normalizes to zero, so no torque is
			// added at rest.
			_rigidbody.AddTorque(-angularAcceleration.normalized * angularAcceleration.sqrMagnitude, ForceMode.VelocityChange);
			
			// InverseLerp maps the ramped tilt from -1..1 to 0..1, so zero tilt puts the rider
			// midway between the back and forward positions.
			_riderJoint.targetPosition = Vector3.Lerp(_riderPositionBack, _riderPositionForward, Mathf.InverseLerp(-1, 1, tilt));
		}
	}
}
