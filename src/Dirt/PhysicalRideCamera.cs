/*
 * Camera rig that follows a target by pushing its own Rigidbody with acceleration forces. The base
 * class calls UpdateCamera from FixedUpdate. The rig reads the target body's position and
 * velocity, ignoring the X axis, so the rig follows only along Y and Z. Every frame, Update
 * separately aims the camera transform a little ahead of the target. SetTarget must run before the
 * first physics step, because UpdateCamera reads _targetBody.
 */
using UnityEngine;

namespace Vellatix.Dirt {

public class PhysicalRideCamera : RideCamera {

	[SerializeField] private Vector3 _deltaPosition;

	Rigidbody _targetBody;
	Rigidbody _rigidbody;

	Vector3 _oldPosition;
	Vector3 _offset;

	protected override void Init () {
		_rigidbody = GetComponent<Rigidbody>();
		_offset = cameraTransform.position - transform.position;
	}

	public override void SetTarget (Transform target) {
		base.SetTarget(target);
		_targetBody = target.GetComponent<Rigidbody>();
	}

	protected override void UpdateCamera () {
		
		// When there is no target, the last cached position is reused, so the rig keeps settling
		// on where the target was.
		Vector3 targetPosition = target ? _targetBody.position + _deltaPosition : _oldPosition;
		_oldPosition = targetPosition;
		
		Vector3 targetVelocity = !_targetBody ? Vector3.zero : _targetBody.velocity;

		// Slow sine wobble between -5 and -3 units. It is added to the Z delta, keeping the rig
		// trailing behind the target.
		float yOffset = Mathf.Sin(Time.time * 0.2f) - 4f; 


		Vector3 delta = targetPosition - _rigidbody.position;
		delta.x = 0f;
		delta.z += yOffset;

		Vector3 deltaVelocity = targetVelocity - _rigidbody.velocity;
		deltaVelocity.x = 0f;
		Vector3 forward = deltaVelocity + delta;
		// The force grows with the square of the combined position and velocity error. An error of
		// 2 units gives 2² × 0.3 = 1.2 units/s² of acceleration.
		_rigidbody.AddForce(forward.normalized * forward.sqrMagnitude * 0.3f, ForceMode.Acceleration);
	}

	void Update () {

		Vector3 targetPosition = target ? target.position + _deltaPosition : _oldPosition;
		// Aim 4 units ahead along Z, so the view leads the direction of travel.
		targetPosition.z += 4f;

		cameraTransform.LookAt(targetPosition);
	}

	public override void UpdateImmediate () {
		_rigidbody.Sleep();
		// Sleep clears the accumulated motion before the teleport, so the snap is not followed by
		// leftover velocity. X is kept, and the rig is placed 2 units above the target.
		_rigidbody.transform.position = new Vector3(myTransform.position.x, target.position.y + 2f, target.position.z);
	}

	public override Quaternion GetLookAt (Vector3 from) {

		Vector3 targetPosition = target ? target.position + _deltaPosition : _oldPosition;

		Vector3 lookAtPosition = targetPosition;
		lookAtPosition.z += 4f;
		Quaternion rotation = Quaternion.LookRotation((lookAtPosition - from).normalized);
		return rotation;
	}
}}
