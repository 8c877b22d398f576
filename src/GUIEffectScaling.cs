/*
 * Sets this transform's local scale between a start and an end scale by progress; by default it
 * grows from zero to full size.
 */
using UnityEngine;


namespace Vellatix
{
	public class GUIEffectScaling : GUIEffect
	{
		Transform _transform;

		[SerializeField]
		Vector3 _startLocalScale = Vector3.zero;
		
		[SerializeField]
		Vector3 _endLocalScale = Vector3.one;
		
		protected override bool Initialize()
		{
			_transform = transform;
			return true;
		}
		
		protected override void SetProgress(float percent)
		{
			_transform.localScale = MathUtils.FreeLerp(_startLocalScale, _endLocalScale, percent);
		}
	}
}
