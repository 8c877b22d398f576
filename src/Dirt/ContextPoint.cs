/*
 * Tracks a target transform in this object's local space every frame. When a bounds widget is set,
 * it also reports whether the target lies inside that widget's rectangle and clamps the reported
 * position onto the rectangle. With no target, position is zero and inBounds is true. With a
 * target but no widget, inBounds is true and the position is not clamped.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class ContextPoint: MonoBehaviour
	{
		public UIWidget boundsWidget;

		[SerializeField] private Transform _target;

		private Vector3 _position;
		private bool _inBounds;

		public Transform target{
			get {
				return _target;
			}
			set {
				_target = value;
			}
		}

		public Vector3 position{
			get {
				return _position;
			}
		}

		public bool inBounds{
			get {
				return _inBounds;
			}
		}
		
		
		private void Update()
		{
			if (_target == null)
			{
				_position = Vector3.zero;
				_inBounds = true;
			}
			else
			{
				_position = transform.InverseTransformPoint(_target.position);
				if (boundsWidget != null)
				{
					var innerBounds = CalculateWidgetBounds(transform, boundsWidget);
					// inBounds is computed from the unclamped point. ClosestPoint returns a point
					// unchanged when it is inside, so only targets outside the rectangle are moved
					// onto its edge.
					_inBounds = innerBounds.Contains(_position);
					_position = innerBounds.ClosestPoint(_position);
				}
				else
				{
					_inBounds = true;
				}
			}
		}

		/// <summary>
		/// Builds an axis-aligned box in relativeTo's local space, centred on the widget
		/// transform's position and sized by width and height times the converted scale. For
		/// example, a 200x100 widget at a relative scale of 0.5 gives 100x50. Depth is zero, so
		/// Contains succeeds only at the box's own local z.
		/// </summary>
		public static Bounds CalculateWidgetBounds(Transform relativeTo, UIWidget widget)
		{
			var targetTransform = widget.cachedTransform;
			var targetPosition = relativeTo.InverseTransformPoint(targetTransform.position);
			var targetScale = relativeTo.InverseTransformScale(targetTransform.lossyScale);
			var targetSize = Vector3.Scale(new Vector3(widget.width, widget.height), targetScale);
			var bounds = new Bounds(targetPosition, targetSize);
			return bounds;
		}
	}
}
