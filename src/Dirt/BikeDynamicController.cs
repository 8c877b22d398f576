/*
 * Keeps a bike rigidbody in a vertical plane and passes input and stats on to its child
 * components. Awake gathers the IBikeDynamicComponent and IBikeDynamicStat children and sets both
 * wheels' forward direction from the rear transform to the front transform. UpdateInput records
 * the input and hands it to each component in turn. CalculateStats has each stat compute its value
 * and then apply it.
 */
using UnityEngine;
using Vellatix;
using Vellatix.MotoPhysics;

namespace Vellatix.Dirt
{
	public class BikeDynamicController : MonoBehaviour, IBikeDynamic
	{
		[SerializeField]
		private GameObject _frontWheel;
		[SerializeField]
		private GameObject _rearWheel;

		private Rigidbody _rigidbody;
		
		private IBikeDynamicStat[] 		_dynamicStats;
		private IBikeDynamicComponent[] _dynamicComponents;
		
		private BikeDynamicInput		_lastInput;
		
		IBikeWheel IBikeDynamic.frontWheel
		{
			// GetComponent runs on each access, so the wheel is looked up again each time rather
			// than cached.
			get { return _frontWheel.GetComponent<IBikeWheel>(); }
		}
		
		IBikeWheel IBikeDynamic.rearWheel
		{
			get { return _rearWheel.GetComponent<IBikeWheel>(); }
		}
		
		BikeDynamicInput IBikeDynamic.lastInput
		{
			get { return _lastInput; }
		}
		
		void Awake()
		{
			_rigidbody = GetComponent<Rigidbody>();
			
			_dynamicComponents 	= GetComponentsInChildren<IBikeDynamicComponent>();
			_dynamicStats		= GetComponentsInChildren<IBikeDynamicStat>();
			
			_rearWheel.GetComponent<MotoWheelCustom>().SetForwardDirection(_rearWheel.transform, _frontWheel.transform);
			_frontWheel.GetComponent<MotoWheelCustom>().SetForwardDirection(_rearWheel.transform, _frontWheel.transform);
			
			// Infinite Y and Z inertia leaves pitch about local X as the only rotation that torque
			// can cause.
			_rigidbody.inertiaTensor = new Vector3(10, float.PositiveInfinity, float.PositiveInfinity);
			
			_rigidbody.maxAngularVelocity = 5f;
		}
		
		void FixedUpdate()
		{
			// Zeroing the quaternion's y and z keeps only the x and w parts, a rotation about X.
			// Clearing angular Y/Z and linear X each physics step holds the bike in the YZ plane.
			var rotation = _rigidbody.rotation;
			rotation.y = 0;
			rotation.z = 0;
			_rigidbody.rotation = rotation;
			
			var angularVelocity = _rigidbody.angularVelocity;
			angularVelocity.y = 0;
			angularVelocity.z = 0;
			_rigidbody.angularVelocity = angularVelocity;
			
			var velocity = _rigidbody.velocity;
			velocity.x = 0;
			_rigidbody.velocity = velocity;
		}
		
		public void CalculateStats(BikeData bikeData)
		{
			foreach(var dynamicStat in _dynamicStats)
			{
				// ReleaseStats comes right after CalculateStats so each component applies the
				// value it has just computed.
				dynamicStat.CalculateStats(bikeData);
				dynamicStat.ReleaseStats();
			}
		}
		
		public void ForceBrake(float force)
		{
			_rigidbody.AddForce(-_rigidbody.velocity * force);
		}
		
		public void UpdateInput(BikeDynamicInput input)
		{
			_lastInput = input;
			
			foreach(var dynamicComponent in _dynamicComponents)
				dynamicComponent.DynamicUpdate(input);
		}
		
		Transform IBikeDynamic.transform
		{
			get { return base.transform; }
		}
	}
}
