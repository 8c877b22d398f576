/*
 * Each physics step turns the wheel's ground contacts into a push along the bike's heading, then
 * applies throttle, brake and drag forces. OnCollisionStay collects contacts into _collisions, and
 * FixedUpdate consumes and clears that list. Forces go either to this body alone or are split with
 * _targetRigidbody. Update spins the _graphics model by the distance travelled since the last
 * frame. Callers set the inputs through the Update* methods, and must call SetForwardDirection
 * before the first contact, because FixedUpdate reads both direction transforms.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.MotoPhysics
{
	[RequireComponent(typeof(Rigidbody))]
	public class MotoWheelCustom : MonoBehaviour
	{
		#region Private Declarations
		[SerializeField] Transform _graphics;

		[SerializeField] AnimationCurve _extraPower;

		[SerializeField] Rigidbody _targetRigidbody;

		/// <summary>
		/// Share of each force sent to _targetRigidbody; the rest goes to this wheel's body, so 0.5
		/// splits the force evenly.
		/// </summary>
		[SerializeField] float _targetRigidbodyPart = 0.5f;

		bool _inContact;

		int _contactCount;

		Rigidbody _rigidbody;

		SphereCollider _sphereCollider;

		CapsuleCollider _capsuleCollider;

		Vector3 _lastPos;

		float _throttle;

		float _brake;

		float _slide;

		float _rpm;

		Vector3 _throttleVector = Vector3.zero;

		/// <summary>
		/// Starting at int.MaxValue makes the coasting spin factor in Update 0, so the wheel model
		/// stays still until the wheel touches ground or gets throttle.
		/// </summary>
		float _damper = int.MaxValue;

		float _drag = 5f; // Base linear rolling resistance

		Transform _bikeDirectionFrom;

		Transform _bikeDirectionTo;

		float _stuckTime;

		Vector3 _stuckPos;

		bool _extraBoost;
		#endregion

		#region Public Fields & Properties
		private float colliderRadius
		{
			get
			{
				if(_sphereCollider)
					return _sphereCollider.radius;

				if(_capsuleCollider)
					return _capsuleCollider.radius;

				return 0;
			}
		}

		private Collider colliderCached
		{
			get
			{
				if(_sphereCollider)
					return _sphereCollider;

				return _capsuleCollider;
			}
		}

		public float rpm
		{
			get{ return _rpm; }
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Awake this instance.
		/// </summary>
		private void Awake()
		{
			_rigidbody = GetComponent<Rigidbody>();
			_sphereCollider = GetComponent<SphereCollider>();
			_capsuleCollider = GetComponent<CapsuleCollider>();

			_lastPos = transform.position;
		}

		List<Collision> _collisions = new List<Collision>();

		List<ForcePoint> _forcePoints = new List<ForcePoint>();

		/// <summary>
		/// Fixeds the update.
		/// </summary>
		private void FixedUpdate()
		{
			// With no contacts, no force is applied at all, including drag.
			if(!ArrayUtils.Any(_collisions))
			{
				_contactCount = 0;
				_inContact = false;

				return;
			}

			_inContact = true;
			_contactCount = _collisions.Count;

			_forcePoints.Clear();

			float sum = 0;
			for(int i = 0; i < _collisions.Count; i++)
			{
				var collision = _collisions[i];
				for(int j = 0; j < collision.contacts.Length; j++)
				{
					var contact = collision.contacts[j];
					var tocm    = transform.position - contact.point;
					// Turns the contact offset's Y and Z by 90 degrees about X to get the wheel's
					// tangent at that contact. A contact straight below the center, tocm=(0,r,0),
					// gives (0,0,1).
					var point   = new Vector3(0f, -tocm.z, tocm.y).normalized;

					Debug.DrawRay(contact.point, point, Color.yellow);

					var forwardDirection = _bikeDirectionTo.position - _bikeDirectionFrom.position;
					// Extends the 0–180 angle to 0–360, using the side that the cross product
					// points to.
					var angle = Vector3.Angle(Vector3.Cross(forwardDirection, point), Vector3.right) < 0.01f
						? Vector3.Angle(forwardDirection, point)
						: 360f - Vector3.Angle(forwardDirection, point);
					var targetAngle   = (angle + 90) % 360;
					// The weight is ((360-targetAngle)/360)^2. At angle 0, targetAngle is 90 and
					// the weight is 0.5625; at 270 it is 1; at 90 it is 0.25. The weight is always
					// above 0, so sum is nonzero whenever any contact exists.
					var force         = (360 - targetAngle) / 360 * ((360 - targetAngle) / 360);

					sum += force;

					_forcePoints.Add(new ForcePoint
					{
						force = force,
						point = point
					});
				}
			}

			_throttleVector = Vector3.zero;

			for(int i = 0; i < _forcePoints.Count; i++)
			{
				var forcePoint = _forcePoints[i];
				_throttleVector += forcePoint.point * forcePoint.force / sum;
			}

			_throttleVector.Normalize();

			// The wheel counts as stuck when throttle is on and it hasn't moved 0.001 since
			// _stuckPos. Once boosted, it keeps the boost for up to 1.5s after the stuck start.
			// After 0.5s stuck, the direction is scaled by _extraPower, starting at curve time 0.
			if(_throttle > 0
				&& (Vector3.Distance(transform.position, _stuckPos) < 0.001f
				|| (_extraBoost && Time.time - _stuckTime < 1.5f)))
			{
				if(Time.time - _stuckTime > 0.5f)
				{
					_throttleVector *= _extraPower.Evaluate(Time.time - _stuckTime - 0.5f);
					_extraBoost = true;
				}
			}
			else
			{
				// While moving, the stuck reference is reset every step.
				_extraBoost = false;
				_stuckPos = transform.position;
				_stuckTime = Time.time;
			}

			var accelerationForce = _throttleVector * _throttle * Mathf.Clamp01(1 - _slide);
			// Any brake input cancels acceleration entirely, and slide 1 or more removes it too.
			ApplyForce(accelerationForce * (_brake > 0 ? 0 : 1));

			// The magnitude is 2|v|^0.2 + 0.1|v|^2 times brake. At |v|=10 that is about
			// 3.17+10=13.17. At zero velocity, the normalized direction gives no force.
			var breakingForce = -_rigidbody.velocity.normalized * (2 * Mathf.Pow(_rigidbody.velocity.sqrMagnitude, 0.1f) + 0.1f * _rigidbody.velocity.sqrMagnitude) * _brake * Mathf.Clamp01(1 - Mathf.Sqrt(_slide));
			ApplyForce(breakingForce);

			var dragForce = -_rigidbody.velocity * _drag;
			ApplyForce(dragForce);

			// Clearing here lets the next step see only contacts reported after this one.
			_collisions.Clear();
		}

		private void ApplyForce(Vector3 force)
		{
			if(_targetRigidbody)
			{
				_targetRigidbody.AddForce(force * _targetRigidbodyPart);
				_rigidbody.AddForce(force * (1f - _targetRigidbodyPart));
			}
			else
			{
				_rigidbody.AddForce(force);
			}
		}

		private void OnCollisionStay(Collision coll)
		{
			_collisions.Add(coll);
		}

		private struct ForcePoint
		{
			public Vector3 point;
			public float force;
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		private void Update()
		{
			if(_graphics)
			{
				_graphics.position = transform.position;
			}

			var delta    = transform.position - _lastPos;
			float speed   = delta.magnitude;
			// On ground, this is the rolling angle: moving 0.1 on radius 0.5 gives 0.2 rad, about
			// 11.46 degrees. In the air, it is the larger of the unscaled distance angle and
			// throttle.
			float degrees = _inContact ? (Mathf.Rad2Deg * speed) / colliderRadius : Mathf.Max(Mathf.Rad2Deg * speed, _throttle);

			var response = degrees * (_throttle > 0 ? 1 : Mathf.Clamp01(1 - Mathf.Pow(_damper * 0.2f, 0.4f)));

			_rpm = degrees / 360;

			if(_graphics)
			{
				// The spin direction follows the sign of the world Z movement. Slide times
				// throttle speeds up the spin.
				_graphics.Rotate(delta.z > 0 ? Vector3.right : Vector3.left, response * (1 + (_slide * _throttle)), Space.Self);
			}

			if(_inContact || _throttle > 0)
				_damper = 0;
			else
				_damper += Time.deltaTime;

			if(_brake > 0)
			{
				// Braking maximizes _damper, so the model stops spinning freely.
				_damper = int.MaxValue;
			}

			_lastPos = transform.position;
		}
		#endregion
		#region Public Methods
		public void UpdatePower(float throttle)
		{
			_throttle = throttle;
		}

		public void UpdateBrake(float brake)
		{
			_brake = brake;
		}

		public void UpdateDrag(float drag)
		{
			_drag = drag;
		}
		public void UpdateSlide(float slide)
		{
			_slide = slide;
		}

		public void SetForwardDirection(Transform from, Transform to)
		{
			_bikeDirectionFrom = from;
			_bikeDirectionTo   = to;
		}

		private void OnDrawGizmos()
		{
			foreach(var col in _collisions)
			{
				Gizmos.color = Color.cyan;

				foreach(var contact in col.contacts)
				{
					Gizmos.DrawLine(contact.point, contact.point + Vector3.up);
				}
			}

			Gizmos.color = Color.red;
			Gizmos.DrawLine(transform.position, transform.position + _throttleVector * 2f);
		}

		#endregion
	}
}
