/*
 * Eases a camera's position, rotation, scale and field of view toward public targets that other
 * code writes, such as CameraModeRotateAround. A coroutine started on enable runs one step per
 * frame of the chosen update mode. In immediateMode it copies the targets straight over instead.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class SmoothCamera : MonoBehaviour
	{
		public UpdateMode updateMode;
		public bool unscaledTime;
		public bool immediateMode;
		public Camera camera;
		public Transform positionTransform;
		public Vector3 targetPosition;
		public float moveStrength = 8;
		public Transform rotationTransform;
		public Vector3 targetRotation;
		public float rotateStrength = 8;
		public Transform scaleTransform;
		public Vector3 targetScale = Vector3.one;
		public float scaleStrength = 8;
		public float targetFOV = 60;
		public float fovStrength = 8;

		void Awake ()
		{
			if (camera == null)
				camera = GetComponentInChildren<Camera> (true);
			// An unset transform falls back to the camera's own, so by default all three
			// properties act on one object. The camera must be found first.
			CheckTransform (ref positionTransform);
			CheckTransform (ref rotationTransform);
			CheckTransform (ref scaleTransform);
		}

		void OnEnable ()
		{
			// Stopping first keeps a single update loop running across repeated enables.
			StopAllCoroutines ();
			StartCoroutine (C_UpdateCamera ());
		}

		void CheckTransform (ref Transform transformReference)
		{
			if (transformReference == null)
				transformReference = camera.transform;
		}

		IEnumerator C_UpdateCamera ()
		{
			while (true)
			{
				if (immediateMode)
				{
					UpdateCameraImmediate ();
				}
				else
				{
					var deltaTime = UpdateModeUtils.GetDeltaTime (updateMode, unscaledTime);
					UpdateCamera (deltaTime);
				}
				yield return UpdateModeUtils.SkipFrame (updateMode);
			}
		}

		public void UpdateCamera (float deltaTime)
		{
			var newPosition = NGUIMath.SpringLerp (positionTransform.position, targetPosition, moveStrength, deltaTime);
			// targetRotation is held as Euler degrees and converted each step, and each property
			// eases independently with its own strength.
			var newRotation = NGUIMath.SpringLerp (rotationTransform.rotation, Quaternion.Euler (targetRotation), rotateStrength, deltaTime);
			var newFOV = NGUIMath.SpringLerp (camera.fieldOfView, targetFOV, fovStrength, deltaTime);
			var newScale = NGUIMath.SpringLerp(scaleTransform.localScale, targetScale, scaleStrength, deltaTime);

			positionTransform.position = newPosition;
			rotationTransform.rotation = newRotation;
			scaleTransform.localScale = newScale;
			camera.fieldOfView = newFOV;
		}

		public void UpdateCameraImmediate ()
		{
			positionTransform.position = targetPosition;
			rotationTransform.rotation = Quaternion.Euler (targetRotation);
			scaleTransform.localScale = targetScale;
			camera.fieldOfView = targetFOV;
		}
	}
}
