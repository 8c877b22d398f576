/*
 * Keeps this object's AudioListener in place of the main camera's by removing the camera's
 * listener and copying the camera's position and angles every frame.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using Vellatix;

[RequireComponent(typeof (AudioListener))]
public class SingleAudioListner : MonoBehaviour
{
	private Transform _transform;
	private Transform _target;

	private void Awake()
	{
		_transform = transform;
	}

	private void LateUpdate()
	{
		if (_target == null && Camera.main != null)
		{
			_target = Camera.main.transform;
			var listner = _target.GetComponent<AudioListener>();
			if (_target != _transform)
			{
				Destroy(listner);
			}
		}

		// With no main camera found, the listener sits at the origin.
		_transform.ChangePosition(_target != null ? _target.position : Vector3.zero);
		_transform.ChangeAngles(_target != null ? _target.eulerAngles : Vector3.zero);
	}
}
