/*
 * Base component that follows one bike wheel and produces dirt values for data-bound receivers.
 * After SetWheel, Update ramps a 0..1 enable percent up while the wheel is grounded and dirt is
 * switched on, and down otherwise. It keeps the last collision's contact data, moves itself to the
 * contact point, calls the UpdateDirt hook and then notifies receivers. The Normalized values are
 * raw values scaled by that percent, so they fade with it.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
	public class WheelDirt : MonoBehaviour, IDataSource
	{
		private bool _dirtEnabled;
		private float _enablePercent;
		private BikePhysicalWheel _wheel;
		private Rigidbody _wheelBody;
		private Vector3 _contactPoint;
		private Vector3 _contactDirection;
		private float _contactPower;
		private DataEventReceivers _receivers = new DataEventReceivers();
		public float enableTime = 0.1f;
		public float disableTime = 0.5f;
		
		#region IDataSource interface
		/// <summary>
		/// Reflects the ramped percent, not the switch set by ChangeEnable, so it stays true during
		/// the fade-out.
		/// </summary>
		public bool dirtEnabled
		{
			get { return _enablePercent > 0; }
		}
		public bool sourceEnabled
		{
			get { return _wheel != null; }
		}
		public DataEventReceivers receivers
		{
			get { return _receivers; }
		}
		#endregion
		public float wheelSpeed
		{
			get { return _wheelBody.velocity.magnitude; }
		}
		public float wheelSpeedNormalized
		{
			get { return wheelSpeed * dirtEnablePercent; }
		}
		public float wheelAnugularVelocity
		{
			get { return _wheelBody.angularVelocity.magnitude; }
		}
		public float wheelAnugularVelocityNormalized
		{
			get { return wheelAnugularVelocity * dirtEnablePercent; }
		}
		public float rpm
		{
			get { return _wheel.rpm; }
		}
		public float rpmNormalized
		{
			get { return rpm * dirtEnablePercent; }
		}
		
		public float dirtEnablePercent
		{
			get { return _enablePercent; }
		}
		public bool hasContact
		{
			get { return _wheel.isGrounded; }
		}
		public Vector3 contactPoint
		{
			get { return _contactPoint; }
		}
		public Vector3 contactDirection
		{
			get { return _contactDirection; }
		}
		public float contactPower
		{
			get { return _contactPower; }
		}
		public float contactPowerNormalized
		{
			get { return contactPower * dirtEnablePercent; }
		}
		protected virtual bool autoPosition
		{
			get { return true; }
		}
		
		public void SetWheel(BikePhysicalWheel wheel)
		{
			_wheel = wheel;
			_wheelBody = wheel.transform.GetComponent<Rigidbody>();
			// Init runs after the wheel and its Rigidbody are stored, so subclasses can read them
			// there.
			Init();
		}
		protected virtual void Init()
		{
		}
		public void ChangeEnable(bool enabled)
		{
			_dirtEnabled = enabled;
		}

		void Update()
		{
			if (_wheel == null)
				return;
			var wheelCollision = _wheel.lastCollision;
			// With enableTime 0.1 and a 0.02 s frame, the percent rises 0.2 per frame and is full
			// after 5 frames. With disableTime 0.5, it falls 0.04 per frame and reaches zero after
			// 25 frames.
			_enablePercent = !_wheel.isGrounded || !_dirtEnabled ? Mathf.Clamp01(_enablePercent - Time.deltaTime / disableTime) : Mathf.Clamp01(_enablePercent + Time.deltaTime / enableTime);
			// Frames without a collision keep the previous contact values.
			if (wheelCollision != null) {
				var contact = wheelCollision.contacts[0];
				_contactPoint = contact.point;
				_contactDirection = wheelCollision.relativeVelocity.normalized;
				_contactPower = wheelCollision.relativeVelocity.magnitude;
			}
			if (autoPosition)
				transform.position = contactPoint;
			UpdateDirt();
			DataBindingUtils.UpdateReceivers(this);
		}
		protected virtual void UpdateDirt()
		{
		}
	}
}
