/*
 * Orbits a camera target around this object. Yaw x and pitch y are applied on top of the object's
 * own rotation. The resulting pose is then written into a SmoothCamera's targets, which that
 * camera eases toward.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class CameraModeRotateAround : CameraMode
	{
		public float radius;
		public Vector3 deltaPosition;
		public float x, y;

		public override void UpdateCamera (SmoothCamera camera)
		{
			// Because the Euler term is on the left, the x and y offsets are applied about world
			// axes after the object's rotation.
			var rotation = Quaternion.Euler (y, x, 0)*transform.rotation;
			var direction = rotation*Vector3.forward;

			camera.targetFOV = this.fov;
			camera.targetScale = transform.localScale;
			// The pivot is pushed out by radius along the rotated forward, and deltaPosition is
			// then added in the rotated frame. For example, with zero angles and radius 2 the
			// target sits 2 units along the object's forward.
			camera.targetPosition = transform.position + direction*radius + rotation*deltaPosition;
			camera.targetRotation = rotation.eulerAngles;
		}

		public void ResetRotation ()
		{
			x = y = 0;
		}

		void OnDrawGizmos ()
		{
			var rotation = Quaternion.Euler (y, x, 0)*transform.rotation;
			var direction = rotation*Vector3.forward;

			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere (transform.position, 0.1f);
			Gizmos.color = Color.blue;
			Gizmos.DrawWireSphere (transform.position + direction*radius, 0.1f);
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere (transform.position + direction*radius + rotation*deltaPosition, 0.1f);
		}
	}
}
