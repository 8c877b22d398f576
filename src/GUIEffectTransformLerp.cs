/*
 * Blends this transform's world position, rotation and local scale between two reference
 * transforms by progress.
 */
using UnityEngine;

namespace Vellatix
{
	[ExecuteInEditMode]
	public class GUIEffectTransformLerp : GUIEffect
	{
		public Transform from;
		public Transform to;
		
		Transform _transform;
		
		protected override bool Initialize()
		{
			_transform = transform;
			// Both references must be set, since SetProgress reads them without null checks.
			return from != null && to != null;
		}
		
		protected override void SetProgress(float percent)
		{
			_transform.position   = Vector3.Lerp   (from.position,   to.position,   percent);
			_transform.rotation   = Quaternion.Lerp(from.rotation,   to.rotation,   percent);
			_transform.localScale = Vector3.Lerp   (from.localScale, to.localScale, percent);
		}
	}
}
