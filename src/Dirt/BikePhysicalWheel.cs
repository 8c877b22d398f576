/*
 * Abstract base for physics-driven bike wheels. Awake caches the Rigidbody, raises its angular
 * velocity cap, then calls the Init hook, so subclasses can rely on rigidbody being set there. The
 * collision callbacks keep a grounded flag, the latest Collision and the time of the last contact
 * change. currentMotor and currentBrake combine clamped input, force and factor for subclasses to
 * apply. Die runs the OnDie hook and then removes only this component, not the GameObject.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt {
	public abstract class BikePhysicalWheel: MonoBehaviour, IBikeWheel {

		#region Fields
		public float maxSpeed;
		public float motorForce;
		public float brakeForce;
		[Range(0f, 1f)]
		public float motorFactor;
		[Range(0f, 1f)]
		public float brakeFactor;
		[Range(-1f, 1f)]
		public float motorInput;
		[Range(0f, 1f)]
		public float brakeInput;
		public float maxAnagularVelocity = 10000f;
		#endregion
		
		#region Properties
		private bool _isGrounded;
		private Collision _lastCollision;
		#endregion
		
		#region Properties
		public bool isGrounded { get { return _isGrounded; } }
		public Collision lastCollision { get { return _lastCollision; } }
		public Rigidbody rigidbody { get; private set; }
		/// <summary>
		/// Angular velocity is in world space, so this is the spin about the world X axis in
		/// radians per second.
		/// </summary>
		public float curentAngularSpeed { get { return rigidbody.angularVelocity.x; } }
		public float lastCollisionTime { get; private set; }
		/// <summary>
		/// Converts rad/s to revolutions per minute: 2π rad/s gives 2π × 60 / 2π = 60 rpm.
		/// </summary>
		public virtual float rpm { get { return curentAngularSpeed * 60 / (2 * Mathf.PI); } }
		/// <summary>
		/// Input is clamped before scaling, so a motorInput of 0.5 with motorForce 100 and
		/// motorFactor 0.8 gives 40, and a negative input gives a negative result.
		/// </summary>
		public float currentMotor { get { return Mathf.Clamp(motorInput, -1f, 1f) * motorForce * motorFactor; } }
		public float currentBrake { get { return Mathf.Clamp01(brakeInput) * brakeForce * brakeFactor; } }
		#endregion
		
		#region Messages
		void Awake() {
			rigidbody = GetComponent<Rigidbody>();
			if (rigidbody != null) {
				// Without this, the body stays at Unity's default angular velocity cap and the
				// wheel cannot spin fast.
				rigidbody.maxAngularVelocity = maxAnagularVelocity;
			}
			Init();
		}

		protected virtual void Init() { }
		
		void OnCollisionEnter(Collision coll) {
			// Enter and Stay both set grounded, so the flag comes back on in the next physics step
			// even after an Exit from another contact clears it.
			_isGrounded = true;
			_lastCollision = coll;
			lastCollisionTime = Time.time;
		}

		/// <summary>
		/// Any single contact ending clears the flag, even if other contacts remain until the next
		/// Stay.
		/// </summary>
		void OnCollisionExit(Collision coll) {
			_isGrounded = false;
			lastCollisionTime = Time.time;
		}

		void OnCollisionStay(Collision coll) {
			_isGrounded = true;
			_lastCollision = coll;
			lastCollisionTime = Time.time;
		}
		#endregion		
		
		#region API
		public void Die() {
			OnDie();
			// OnDie runs first so subclasses can tear down their own parts, such as a joint,
			// before the component goes.
			Destroy(this);
		}
		
		protected virtual void OnDie() { }
		#endregion
		
		#region Data
		Transform IBikeWheel.transform { get { return transform; } }
		GameObject IBikeWheel.gameObject { get { return gameObject; } }
		#endregion
		
	}

}
