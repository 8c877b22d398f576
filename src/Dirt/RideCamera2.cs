/*
 * Follow camera that sits along a fixed direction from the target. Its distance stretches between
 * minDistance and maxDistance with the target's speed. Each physics step it eases position and
 * rotation, and the look point wanders slightly toward a random point that is re-picked every
 * second. SetTarget must supply a target with a Rigidbody, because UpdateCamera reads its
 * velocity.
 */
using UnityEngine;

namespace Vellatix.Dirt {

public class RideCamera2 : RideCamera {

	#region exported

	public Vector3 direction = new Vector3(1f, 0.3f, 0f);
	public float distance = 8f;
	public float angle = 20f;
	public float minDistance = 4f;
	public float maxDistance = 11f;

	[SerializeField] Vector3 _deltaPosition;

	Rigidbody _targetBody;

	#endregion

	#region main

	protected override void Init () {
		base.Init();

		// Normalised once, so distance is in world units along the offset direction.
		direction = direction.normalized;
		errorTime = Time.time;
	}

	public override void SetTarget (Transform target) {
		base.SetTarget(target);
		_targetBody = target.GetComponent<Rigidbody>();
	}

	Vector3 targetError;
	Vector3 errorGoal;
	float errorTime;
	protected override void UpdateCamera () {
		if (target == null) {
			return;
		}

		Quaternion forwardRotation = Quaternion.AngleAxis(angle, Vector3.up);

		// Snaps to the offset that includes _deltaPosition. The blend below then starts from this
		// point and moves toward an end position without it.
		cameraTransform.position = target.position + direction * distance +_deltaPosition;

		// Every second a new random unit vector becomes the goal. targetError drifts toward it at
		// a rate of Time.deltaTime, giving a gentle hand-held sway.
		Vector3 newError = errorGoal;
		if (Time.time - errorTime > 1f) {
			errorGoal = newError = Random.onUnitSphere;
			errorTime = Time.time;
		}
		targetError = Vector3.Lerp(targetError, newError, Time.deltaTime);

		// rotation
		Vector3 targetPosition = target.position;
		Vector3 velocity = _targetBody.velocity;
		float distanceVelocity = velocity.magnitude;

		// The unclamped ratio is clamped by Lerp, so speed 10 gives 4 + 7 × 0.5 = 7.5 units, and
		// anything at 20 units/s or more stays at 11.
		float distanceEndValue = Mathf.Lerp(minDistance, maxDistance, distanceVelocity / 20f);
		distance = Mathf.Lerp(distance, distanceEndValue, Time.fixedDeltaTime * 2f);

		Vector3 endPosition = targetPosition + direction * distance;
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, endPosition, Time.fixedDeltaTime * 5f);

		// The look rotation is aimed at the swayed target, then turned by angle degrees about
		// world up, so the target sits off-centre.
		Quaternion endRotation = Quaternion.LookRotation(targetPosition + targetError * 0.5f - cameraTransform.position) * forwardRotation;
		cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, endRotation, Time.fixedDeltaTime * 5f);
	}

	public override void UpdateImmediate () {	
	}

	public override Quaternion GetLookAt (Vector3 from) {
		Quaternion forwardRotation = Quaternion.AngleAxis(angle, Vector3.up);
		Vector3 targetPosition = target != null ? target.position : Vector3.zero;
		// Uses the same sway and yaw offset as UpdateCamera, so a caller's orientation matches the
		// live camera's framing.
		return Quaternion.LookRotation(targetPosition + targetError * 0.5f - from) * forwardRotation;
	}

	#endregion
}}
