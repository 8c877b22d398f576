/*
 * A fixed camera mode that copies its FOV and the transform's position, Euler rotation and local
 * scale into the camera's targets.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	public class CameraModePoint : CameraMode
	{
		#region Methods

	    public override void UpdateCamera(SmoothCamera camera)
	    {
	        camera.targetFOV = fov;
	        camera.targetPosition = transform.position;
	        camera.targetRotation = transform.eulerAngles;
	        camera.targetScale = transform.localScale;
	    }

		#endregion
	}
}
