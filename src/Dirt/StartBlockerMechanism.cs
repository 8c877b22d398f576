/*
 * Start gate that follows ride events: ridePreStart restores its recorded pose, and rideStart
 * swings it from the default rotation to Euler(-90, 0, 0) over half a second. The Mechanism guard
 * makes repeated events no-ops.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class StartBlockerMechanism : Mechanism
	{
		private void Awake()
		{
			this._rigidbody = base.GetComponent<Rigidbody>();
			// Kinematic, so only the script moves it, not physics.
			this._rigidbody.isKinematic = true;
			this._transform = base.transform;
			this._defaultPosition = this._transform.localPosition;
			this._defaultRotation = this._transform.localRotation;
		}

		private void OnEnable()
		{
			Ride.ridePreStart += this.Reset;
			Ride.rideStart += this.Activate;
		}

		private void OnDisable()
		{
			Ride.ridePreStart -= this.Reset;
			Ride.rideStart -= this.Activate;
		}

		protected override void OnActivate()
		{
			this.RestartCoroutine(new Func<IEnumerator>(this.C_Activate));
		}

		protected override void OnReset()
		{
			// Stopping the coroutine first keeps a running swing from overwriting the restored
			// pose.
			this.StopCoroutine(new Func<IEnumerator>(this.C_Activate));
			this._transform.localPosition = this._defaultPosition;
			this._transform.localRotation = this._defaultRotation;
		}

		private IEnumerator C_Activate()
		{
			float activateTime = 0.5f;
			float rotationTime = Time.time;
			float endTime = rotationTime + activateTime;
			Quaternion startRotation = this._defaultRotation;
			Quaternion endRotation = Quaternion.Euler(-90f, 0f, 0f);
			while (Time.time < endTime)
			{
				// Started at t=10, endTime is 10.5, and at 10.25 InverseLerp gives 0.5, halfway
				// through the swing.
				this._transform.localRotation = Quaternion.Lerp(startRotation, endRotation, Mathf.InverseLerp(rotationTime, endTime, Time.time));
				yield return 0;
			}
			// Snaps to the exact end pose, since the loop's last frame stops short of 1.
			this._transform.localRotation = endRotation;
			yield break;
		}

		private Rigidbody _rigidbody;

		private Transform _transform;

		private Vector3 _defaultPosition;

		private Quaternion _defaultRotation;
	}
}
