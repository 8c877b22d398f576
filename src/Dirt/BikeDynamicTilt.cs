/*
 * Pitches the bike from tilt input scaled by the tilt stat, and slides the rider joint between
 * back and forward positions. CalculateStats stores the stat. DynamicUpdate then applies it along
 * with damping that grows with the square of angular speed.
 */
using UnityEngine;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
	[RequireComponent(typeof(Rigidbody))]
	public class BikeDynamicTilt : MonoBehaviour, IBikeDynamicStat, IBikeDynamicComponent
	{
		[Header("Attrbute references")]
		public StatInfo tiltAttribute;
		
		[Header("Current attributes")]
		public float tiltPower;

		private Rigidbody _rigidbody;
		private IBikeDynamic _bike;

		[SerializeField]
		private ConfigurableJoint _riderJoint;

		[SerializeField]
		Vector3 _riderPositionBack = new Vector3(0.0f, 0.2f, -0.4f);

		[SerializeField]
		Vector3 _riderPositionForward = new Vector3(0.0f, 0.2f, 0.4f);

		void Awake()
		{
			_rigidbody = GetComponent<Rigidbody>();
			_bike = GetComponent<IBikeDynamic>();

			foreach(var r in GetComponents<Rigidbody>())
			{
				// Only rigidbodies on this same object get the drag of 0.1.
				r.drag = 0.1f;
			}
		}

		public void CalculateStats(BikeData bikeData)
		{
			tiltPower = BikeUtils.GetStatValue(tiltAttribute, bikeData);
		}

		public void ReleaseStats()
		{

		}

		public void DynamicUpdate(BikeDynamicInput input)
		{
			// Example: tilt 1 with tiltPower 50 gives 50 × 0.07 = 3.5 angular acceleration about
			// X.
			_rigidbody.AddTorque(new Vector3(input.tilt * tiltPower, 0.0f ,0.0f) * 0.07f, ForceMode.Acceleration);
		
			var localAngularVelocity = _rigidbody.angularVelocity;
			// At 2 rad/s the damping is 4, and at 4 rad/s it is 16.
			_rigidbody.AddTorque(-localAngularVelocity.normalized * localAngularVelocity.sqrMagnitude, ForceMode.Acceleration);

			// InverseLerp maps tilt −1 to the back position, 0 to midway and 1 to forward,
			// clamping anything beyond that range.
			_riderJoint.targetPosition = Vector3.Lerp(_riderPositionBack, _riderPositionForward, Mathf.InverseLerp(-1.0f, 1.0f, input.tilt));
		}
	}
}
