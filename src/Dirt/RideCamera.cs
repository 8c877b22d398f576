/*
 * Abstract base for ride cameras. It caches its own transform, lets subclasses initialise in Init
 * during Awake, stores the follow target, and calls the subclass's UpdateCamera on every physics
 * step. UpdateImmediate and GetLookAt let other code snap the rig or ask where a given point
 * should face.
 */
using UnityEngine;

namespace Vellatix.Dirt {

public abstract class RideCamera : MonoBehaviour {

	#region exported

	[SerializeField] Transform _cameraTransform;
	public Transform cameraTransform {
		get { return _cameraTransform; }
	}

	[SerializeField] Transform _target;
	public Transform target {
		get { return _target; }
	}

	public bool hasTarget {
		get { return _target.IsAlive(); }
	}
	#endregion

	Transform _transform;
	protected Transform myTransform {
		get { return _transform; }
	}

	#region main

	/// <summary>
	/// Init runs after _transform is cached, so subclasses may use myTransform inside it.
	/// </summary>
	void Awake () {
		_transform = transform;
		Init();
	}

	protected virtual void Init () {
	}

	public virtual void SetTarget (Transform target) {
		this._target = target;
	}

	/// <summary>
	/// Camera movement runs on the physics step, matching the Rigidbody-driven targets.
	/// </summary>
	void FixedUpdate () {
		UpdateCamera();
	}

	protected abstract void UpdateCamera ();
	public abstract void UpdateImmediate ();

	public virtual Quaternion GetLookAt (Vector3 from) {
		return Quaternion.identity;
	}
	#endregion
	
}}
