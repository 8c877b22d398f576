/*
 * Writes a float property interpolated between _from and _to by progress.
 */
using UnityEngine;


namespace Vellatix
{
	public class GUIEffectLerpProperty : GUIEffect
	{
		[SerializeField]
		[PropertyDelegateSettings(typeof(float))]
		PropertyDelegate _propertyDelegate;
		
		[SerializeField]
		float _from;
		
		[SerializeField]
		float _to = 1f;
		
		protected override void SetProgress(float percent)
		{
			// Unclamped, so progress outside 0..1 overshoots: from 2 to 4, percent 1.5 writes 5.
			PropertyDelegateUtils.Set(_propertyDelegate, Mathf.LerpUnclamped(_from, _to, percent));
		}

		protected override bool Initialize()
		{
			if (_propertyDelegate == null)
			{
				return false;
			}

			bool success = _propertyDelegate.Initialize<float>(Application.isPlaying);
			// Initialization succeeds only if the delegate initializes as float and can both read
			// and write.
			return success && _propertyDelegate.canRead && _propertyDelegate.canWrite;			
		}
	}
}
