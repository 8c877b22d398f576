/*
 * Drives one bike rigidbody from input on each step. UpdateInput stores the input and applies
 * quadratic drag to the collected bodies. It passes brake and motor values to both wheels, then
 * adds tilt torque, angular damping and a corrective pitch torque. Awake must run first, because
 * it caches the rigidbody and fills the wheel list used by UpdateInput and CalculateStats. Start
 * must run before UpdateInput, because Dump walks the bodies Start collects. Kill frees all
 * constraints and spins the bike, and the killed flag stops it from running twice.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public class BikeDynamic : MonoBehaviour, IBikeDynamic
	{
		public IBikeWheel frontWheel
		{
			get { return _frontWheel; }
		}
		
		public IBikeWheel rearWheel
		{
			get { return _rearWheel; }
		}
		
		/// <summary>
		/// Builds a new object on each read from the stored fields, so nitro is left at its default
		/// of zero.
		/// </summary>
		public BikeDynamicInput lastInput
		{
			get
			{
				BikeDynamicInput lastInput = new BikeDynamicInput();
				
				lastInput.brakes = _brakes;
				lastInput.torque = torque;
				lastInput.tilt = tilt;
				
				return lastInput;
			}
		}
		
		public ConfigurableJoint riderJoint
		{
			get { return _riderJoint; }
		}
		
		const float tiltDamperStart = 4.5f;
		const float tiltDamperFinish = 3.5f;
		
		#region attributes
		[NotNullField]
		public StatInfo powerInfo;
		[NotNullField]
		public StatInfo speedInfo;
		#endregion
		
		#region private
		[SerializeField]
		private Transform _centerOfMass;
		
		[SerializeField]
		private ConfigurableJoint _riderJoint;
		
		[SerializeField]
		private AnimationCurve		_riderY;
		
		private float _tiltForce = 12f;
		private float _tiltDamper = 4f;
		
		List<BikePhysicalWheel> _wheels = new List<BikePhysicalWheel>();
		
		[SerializeField]
		private BikePhysicalWheel _frontWheel;
		
		[SerializeField]
		private BikePhysicalWheel _rearWheel;
		
		public float torque{get{return _torque;}}
		public float brakes{get{return _brakes;}}
		public float tilt{get{return _tilt;}}
		public bool jump{get{return _jump;}}
		public bool killed{get{return _killed;}}
		
		private float _torque;
		private float _brakes;
		private float _tilt;
		
		private bool _jump;
		
		Transform _transform;
		Rigidbody _rigidbody;
		
		private bool _killed;
		
		#region unity messages
		void Awake()
		{
			_transform = transform;
			
			_rigidbody = GetComponent<Rigidbody>();
			// centerOfMass is local to the rigidbody, so the marker's world position is converted
			// into the body's own space.
			_rigidbody.centerOfMass = _transform.InverseTransformPoint(_centerOfMass.position);
			// Infinite inertia on Y and Z means torque can turn the bike only about its local X
			// axis, and 15 sets how hard that pitch is to change.
			_rigidbody.inertiaTensor = new Vector3(15, float.PositiveInfinity, float.PositiveInfinity);
			
			_rigidbody.maxAngularVelocity = 4f;
			
			_wheels.Add(_frontWheel);
			_wheels.Add(_rearWheel);
		}
		
		public const float brakeForce = 100f;
		
		Rigidbody[] _bodies;
		
		public const RigidbodyInterpolation interpolation = RigidbodyInterpolation.None;
		
		void Start()
		{
			// Includes the bike's own rigidbody as well as its children. Dump relies on this array
			// being filled.
			_bodies = GetComponentsInChildren<Rigidbody>();
			
			foreach(var body in _bodies)
				body.interpolation = interpolation;
		}
		
		void Dump()
		{
			foreach(var body in _bodies)
			{
				var velocity = body.velocity;
				// Drag grows with the square of speed. At 10 m/s, sqrMagnitude is 100, times 0.005
				// gives an acceleration of 0.5 against the motion.
				var force = -velocity.normalized * velocity.sqrMagnitude * 0.005f; 
				
				body.AddForce(force, ForceMode.Acceleration);
			}
		}
		
		void AddXTorqueAtPosition(Rigidbody rigidbody, float torque, Vector3 position)
		{
			// Two opposite Z forces, one unit above and one below the point, form a couple. This
			// gives a torque of 2 × torque about world X with no net push.
			rigidbody.AddForceAtPosition(new Vector3(0,0,torque), position + new Vector3(0,1,0), ForceMode.Acceleration);
			rigidbody.AddForceAtPosition(new Vector3(0,0,-torque), position + new Vector3(0,-1,0), ForceMode.Acceleration);
		}
		
		bool NeedTilt(BikePhysicalWheel wheel, float deltaTime, float max)
		{
			// The check passes when the wheel touched something within the last deltaTime seconds,
			// the first contact normal's z is below max, and the normal is within 45° of the
			// bike's up.
			if((Time.time - wheel.lastCollisionTime) < deltaTime)
			{
				var normal = wheel.lastCollision.contacts[0].normal;
				
				if(normal.z < max && Vector3.Angle(normal, _transform.up) < 45f)
					return true;
			}
			
			return false;
		}
		
		public void UpdateInput(bool jump, float tilt, float torque, float brakes)
		{
			Dump();
			
			this._tilt = tilt;
			this._brakes = brakes;
			this._jump = jump;
			this._torque = torque;
			
			for(int i = 0; i < _wheels.Count; i++)
			{
				var wheel = _wheels[i];
				wheel.brakeInput = brakes;
				wheel.motorInput = torque;				
			}
			
			if(_rigidbody != null)
			{
				float moment = 1.0f;
				
				// Used when tilting forward while the front wheel presses a surface whose normal
				// leans back. The rear wheel is pushed into its own contact with 12 × 2.5 × mass,
				// and the tilt moment is raised to 1.25.
				if(tilt > 0f && (_rearWheel.lastCollision != null && NeedTilt(_frontWheel, 0.1f, -0.2f)))
				{
					_rearWheel.rigidbody.AddForce(-_rearWheel.lastCollision.contacts[0].normal * _tiltForce * 2.5f * _rigidbody.mass, ForceMode.Force);
					moment = 1.25f;
				}
					
				if(tilt != 0f)
					UpdateTilt(tilt, moment);
				
				// Damping opposes the current angular velocity at 4 times its size, so a spin of 2
				// rad/s gets 8 back.
				_rigidbody.AddTorque(-_rigidbody.angularVelocity * _tiltDamper, ForceMode.Acceleration);
				
				
				var velocity = _rigidbody.velocity;
				
				if(velocity.magnitude > 1.0f)
				{
					// This branch runs only when moving forward faster than 3 on Z with the rear
					// wheel grounded. If the facing and the velocity differ by more than
					// brakeForce (100 degrees), a pitch torque of −60 about X is added.
					if(_rigidbody.velocity.z > 3.0f && rearWheel.isGrounded)
					{
						var angle = Vector3.Angle(_transform.forward, _rigidbody.velocity);
						
						if(angle > brakeForce)
						{
							_rigidbody.AddTorque(new Vector3(-1f * _tiltForce * 5.0f, 0, 0), ForceMode.Acceleration);
						}
					}
				}
			}
			
			if(_riderJoint != null)
				_riderJoint.targetPosition = new Vector3(0, _riderY.Evaluate(tilt), 0);
		}
		
		void UpdateTilt(float tilt, float momentK)
		{
			Vector3 center = base.transform.position + _transform.up * 0.8f;
			// Example: tilt 1 × 12 × moment 1.25 gives 15. With both wheels off the ground that
			// becomes 19.5.
			float halfTorque = tilt * _tiltForce * momentK;
			
			if(!frontWheel.isGrounded && !rearWheel.isGrounded)
			{
				halfTorque *= 1.3f;
			}
			else
			{
				// With only one wheel grounded, the couple is centered on that wheel so the bike
				// pivots around it. When both are grounded, the point 0.8 above the body is kept.
				if(frontWheel.isGrounded && !rearWheel.isGrounded)
					center = frontWheel.transform.position;
				else if(!frontWheel.isGrounded && rearWheel.isGrounded)
					center = rearWheel.transform.position;
			}
			
			AddXTorqueAtPosition(_rigidbody, halfTorque, center);
		}
		#endregion
		
		public void ForceBrake(float force)
		{
			// Uses the default ForceMode.Force, so the deceleration depends on mass. A force of 1
			// opposes the full velocity.
			_rigidbody.AddForce(-_rigidbody.velocity * force);
		}
		
		public void Kill()
		{
			// The guard stops a second call from spinning the bike again.
			if(_killed)
				return;
			
			_killed = true;
			
			StopAllCoroutines();
			
			_torque = 0;
			_brakes = 0;
			
			// Releases every axis on all child bodies so the wreck can tumble freely.
			ArrayUtils.ForEach(GetComponentsInChildren<Rigidbody>(),
				r => r.constraints = RigidbodyConstraints.None);
			
			_rigidbody.centerOfMass = Vector3.zero;
			
			// A random-axis impulse scaled by mass gives bikes of any weight a similar spin.
			_rigidbody.AddTorque(_rigidbody.mass * Random.onUnitSphere * 1000f, ForceMode.Impulse);
			
			gameObject.layer = 9;
		}
		
		/// <summary>
		/// Both wheels get the same speed limit and motor force. The wheel list is filled in Awake.
		/// </summary>
		public void CalculateStats(BikeData bikeData)
		{
			float speed = BikeUtils.GetStatValue(speedInfo, bikeData);
			float power = BikeUtils.GetStatValue(powerInfo, bikeData);
			
			foreach(var wheel in _wheels)
			{
				wheel.maxSpeed = speed;
				wheel.motorForce = power;
			}
		}
		
		public void UpdateInput(BikeDynamicInput input)
		{
			// Jump is passed as false, and the input's nitro value is not forwarded.
			UpdateInput(false, input.tilt, input.torque, input.brakes);
		}
		
		Transform IBikeDynamic.transform
		{
			get { return base.transform; }
		}
#endregion
	}
}
