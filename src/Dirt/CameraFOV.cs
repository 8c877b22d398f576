/*
 * Keeps the camera's vertical field of view in step with the screen's aspect ratio. It sets the
 * value once at start and again whenever the UI camera reports a screen resize.
 */
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt {

[RequireComponent(typeof(Camera))]
public class CameraFOV : MonoBehaviour {

	Camera _camera;

	public float minFov = 40f;
	public float maxFov = 50f;

	public float minAspect = 4f / 3f;
	public float maxAspect = 16f / 9f;

	void Awake () {
		_camera = GetComponent<Camera>();
	}

	void Start () {
		ResetFov();
	}

	void OnEnable () {
		UICamera.onScreenResize += ResetFov;
	}

	void OnDisable () {
		UICamera.onScreenResize -= ResetFov;
	}

	public void ResetFov () {
		float aspect = (float)Screen.width / Screen.height;
		// InverseLerp clamps the aspect into 0..1. A 4:3 screen gives 40, a 16:9 screen gives 50,
		// and aspect 1.5556 (the midpoint) gives 45.
		_camera.fieldOfView = Mathf.Lerp(minFov, maxFov, Mathf.InverseLerp(minAspect, maxAspect, aspect));
	}

}}
