/*
 * Moves this transform's local position between two stored points according to progress, caching
 * the transform during initialization.
 */
using UnityEngine;


namespace Vellatix
{
	[ExecuteInEditMode]
	public class GUIEffectMoving : GUIEffect
	{
		[SerializeField]
		Vector3 _startLocalPosition;
		
		[SerializeField]
		Vector3 _endLocalPosition;
		
		Transform _transform;
		
		protected override bool Initialize()
		{
			_transform = transform;
			return true;
		}
		
		protected override void SetProgress(float percent)
		{
			_transform.localPosition = MathUtils.FreeLerp(_startLocalPosition, _endLocalPosition, percent);
		}
	}
}
