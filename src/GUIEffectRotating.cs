/*
 * Sets local Euler angles by lerping between start and end angle vectors, with progress clamped to
 * 0..1.
 */
using UnityEngine;


namespace Vellatix
{
	public class GUIEffectRotating : GUIEffect
	{
		Transform _transform;

		[SerializeField]
		Vector3 _startLocalAngles = Vector3.zero;
		
		[SerializeField]
		Vector3 _endLocalAngles = Vector3.zero;
		
		protected override bool Initialize()
		{
			_transform = transform;
			return true;
		}
		
		protected override void SetProgress(float percent)
		{
			// Each angle component is interpolated on its own, with no shortest-path wrapping.
			_transform.localEulerAngles = Vector3.Lerp(_startLocalAngles, _endLocalAngles, percent);
		}
	}
}
