/*
 * Drives the hangar camera in two layers: a targeting coroutine chooses a goal pose each frame,
 * and C_UpdateCamera springs the real transform and field of view toward it. SetCameraPoint swaps
 * the targeting coroutine. For the root point, scroll (clamped to 0..1) pans along a strip between
 * leftPoint and rightPoint and snaps to the nearest main menu point when close. For any other
 * point, the camera tracks that point's cameraPoint. GetMenuPointScroll maps menu points onto the
 * same 0..1 scroll scale.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class HangarMenuCamera : MonoBehaviour
	{
		/// <summary>
		/// Raised through the nearestPoint setter only on an actual change; writes straight to
		/// _nearestPoint skip it.
		/// </summary>
		public static event Action nearestPointChanged;
		public float cameraMoveTime = 0.25f;
		public float defaultCameraFOV = 25;
		public float moveStrength = 8;
		public float rotateStrength = 8;
		public float fovStrength = 8;
		public Transform cameraScale;

		public HangarPoint rootPoint;
		public Transform leftPoint;
		public Transform rightPoint;
		public HangarPoint currentPoint;
		
		public Transform center;
		public Vector2 size;
		public float scroll;
		public float maxWidth;
		public float width;
		public bool canFocus = true;

		Camera _camera;
		Vector3 _targetPosition;
		Quaternion _targetRotation;
		Vector3 _targetScale;
		float _targetFOV;
		HangarPoint _nearestPoint;

		public HangarPoint nearestPoint
		{
			get { return _nearestPoint; }
			private set
			{
				if (_nearestPoint != value)
				{
					_nearestPoint = value;
					CommonUtils.SafeInvoke (nearestPointChanged);
				}
			}
		}

		void Awake()
		{
			_camera = GetComponentInChildren<Camera>();
		}

		void Start()
		{
			var menu = GetComponentInParent<HangarMenu>();
			// World-space length of the scroll strip, used to turn scroll into an x offset from
			// center.
			width = Mathf.Abs(rightPoint.position.x - leftPoint.position.x);
		}

		public void SetCameraPoint(HangarPoint point, bool immediate)
		{
			// This also stops C_UpdateCamera, which is why that loop is restarted at the end.
			StopAllCoroutines();
			if (point == rootPoint)
				MonoBehaviourUtils.StartCoroutine<HangarPoint>(this, C_SetCameraDefaultPoint, point);
			else
			{
				// Cleared without the setter, so no event fires now, and the next root-point pass
				// sees a change from null and raises nearestPointChanged again.
				_nearestPoint = null;
				MonoBehaviourUtils.StartCoroutine<HangarPoint>(this, C_SetCameraPoint, point);
			}
			point.Select();
			// Snaps the camera onto the current targets before easing resumes.
			if (immediate)
				UpdateCameraPositionImmediate();
			MonoBehaviourUtils.RestartCoroutine(this, C_UpdateCamera);
		}

		IEnumerator C_SetCameraPoint(HangarPoint point)
		{
			currentPoint = point;
			var target = point.cameraPoint;
			while (target != null)
			{
				_targetPosition = target.position;
				_targetRotation = target.rotation;
				_targetScale = target.localScale;
				// A customCameraFOV of zero or less falls back to defaultCameraFOV.
				_targetFOV = point.customCameraFOV > 0 ? point.customCameraFOV : defaultCameraFOV;
				yield return 0;
			}
		}

		IEnumerator C_SetCameraDefaultPoint(HangarPoint point)
		{
			currentPoint = point;
			while (true)
			{
				scroll = Mathf.Clamp01 (scroll);

				// Example: scroll 0.9, width 10 and maxWidth 6 give scrollWidth 4 and max 3, so
				// delta is 1. The offset is clamped to 3 and the angle becomes -45 degrees. Past
				// the edge the camera stops panning and turns instead.
				var scrollWidth = (scroll - 0.5f) * width;
				var max = maxWidth * 0.5f;
				var delta = Mathf.Abs (scrollWidth) - max;
				var angle = 0f;
				if (delta > 0)
				{
					scrollWidth = Mathf.Clamp (scrollWidth, -max, max);
					angle = 45*delta*-Mathf.Sign (scrollWidth);
				}

				nearestPoint = GetNearestPoint ();
				var pointDistance = GetPointDistance (_nearestPoint);
				// Within 0.05 of scroll from the nearest menu point, and with focus allowed, the
				// target jumps to that point's focus transform, or its camera transform if no
				// focus transform exists.
				if (pointDistance <= 0.05f && canFocus)
				{
					var transform = _nearestPoint.focusPoint ?? _nearestPoint.cameraPoint;
					_targetPosition = transform.position;
					_targetRotation = transform.rotation; 
				}
				else
				{
					_targetPosition = center.position + new Vector3(scrollWidth, 0f, 0f);
					_targetRotation = Quaternion.Euler(0, angle, 0);
				}

				_targetScale = Vector3.one;
				_targetFOV = defaultCameraFOV;
				yield return 0;
			}
		}

		IEnumerator C_UpdateCamera ()
		{
			var cameraTransform = transform;
			while (true)
			{
				var deltaTime = Time.deltaTime;
				// Each frame, every value moves part of the remaining distance toward its target,
				// scaled by its strength and the frame time.
				var position = NGUIMath.SpringLerp(cameraTransform.position, _targetPosition, moveStrength, deltaTime);
				var rotation = LerpQuaternion (cameraTransform.rotation, _targetRotation, rotateStrength, deltaTime);
				var fov = NGUIMath.SpringLerp (_camera.fieldOfView, _targetFOV, fovStrength, deltaTime);

				cameraTransform.position = position;
				cameraTransform.rotation = rotation;
				// Scale is applied directly, without easing.
				cameraScale.localScale = _targetScale;
				_camera.fieldOfView = fov;

				yield return 0;
			}
		}

		void UpdateCameraPositionImmediate ()
		{
			var cameraTransform = transform;
			cameraTransform.position = _targetPosition;
			cameraTransform.rotation = _targetRotation;
			cameraScale.localScale = _targetScale;
			_camera.fieldOfView = _targetFOV;
		}

		float GetPointDistance(HangarPoint point)
		{
			var pointScroll = GetMenuPointScroll (point);
			return Mathf.Abs(scroll - pointScroll);
		}

		static Quaternion LerpQuaternion (Quaternion from, Quaternion to, float strength, float delta)
		{
			return Quaternion.Lerp (from, to, NGUIMath.SpringLerp (strength, delta));
		}

		public float GetMenuPointScroll (HangarPoint point)
		{
			// Inverted so that leftPoint maps to scroll 1 and rightPoint to 0. InverseLerp clamps
			// x values outside the strip, and a point halfway between gives 0.5.
			return 1-Mathf.InverseLerp(leftPoint.position.x, rightPoint.position.x, point.menuPoint.position.x);
		}

		public void FocusOnPoint (HangarPoint point)
		{
			scroll = GetMenuPointScroll (point);
			// Goes through the setter so the event fires on a change; the root coroutine uses the
			// new scroll on its next frame.
			nearestPoint = point;
		}

		HangarPoint GetNearestPoint ()
		{
			var points = HangarMenu.instance.mainMenuPoints;
			HangarPoint nearestPoint = null;
			var minDistance = float.MaxValue;
			// Strict less-than keeps the earlier point on ties, and an empty array returns null.
			foreach (var p in points)
			{
				var pointScroll = GetMenuPointScroll (p);
				var distance = Mathf.Abs(scroll - pointScroll);
				if(distance < minDistance)
				{
					minDistance = distance;
					nearestPoint = p;
				}
			}
			return nearestPoint;
		}

		void OnDrawGizmos ()
		{
			if(center == null)
				return;
			Gizmos.color = Color.green;
			Vector3 delta = new Vector3 (maxWidth*0.5f, 0, 0);
			Gizmos.DrawLine (center.position + delta, center.position - delta);

			var drawCamera = GetComponentInChildren<Camera>();
			if(drawCamera == null)
				return;
			Gizmos.DrawLine (center.position, drawCamera.transform.position);
			Gizmos.DrawLine (transform.position, drawCamera.transform.position);
		}
	}
}
