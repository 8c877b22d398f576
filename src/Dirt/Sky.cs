/*
 * Keeps this object centred under whichever ride camera is about to render by moving it on
 * Camera.onPreCull. With useY off, the height is pinned to zero.
 */
namespace Vellatix.Dirt
{
	using System;
	using UnityEngine;

	public class Sky : MonoBehaviour
	{
		public bool useY;

		private void OnEnable()
		{
			// The subscription is added here and removed in OnDisable, so a disabled object is no
			// longer moved.
			Camera.onPreCull += UpdatePosition;
		}

		private void OnDisable()
		{
			Camera.onPreCull -= UpdatePosition;
		}

		private bool IsRideCamera(Camera camera)
		{
			// Camera.main always counts; any other camera counts only if it is listed in the
			// RideCameraModule of the current Ride.
			bool result = camera == Camera.main;
			if (result)
				return true;

			if (Ride.instance == null)
				return false;

			RideCameraModule cameraModule = Ride.GetModule<RideCameraModule>();
			if (cameraModule == null)
				return false;

			return cameraModule.cameras.Contains(camera);
		}

		private void UpdatePosition(Camera camera)
		{
			if (!IsRideCamera(camera))
				return;

			Transform cameraTransform = camera.transform;
			Vector3 newPos = cameraTransform.position;
			if (!useY)
				newPos.y = 0f;
			transform.position = newPos;
		}
	}
}
