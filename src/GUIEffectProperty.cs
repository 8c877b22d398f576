/*
 * Writes progress scaled by a multiplier into a float property; for example, percent 0.5 with
 * multiplier 4 writes 2.
 */
using UnityEngine;


namespace Vellatix
{
	public class GUIEffectProperty : GUIEffect
	{
		[SerializeField]
		[PropertyDelegateSettings(typeof(float))]
		PropertyDelegate _propertyDelegate;
		
		[SerializeField]
		float _multiplier = 1.0f;
		
		protected override void SetProgress(float percent)
		{
			PropertyDelegateUtils.Set(_propertyDelegate, percent * _multiplier);
		}

		protected override bool Initialize()
		{
			if (_propertyDelegate == null)
			{
				return false;
			}

			bool success = _propertyDelegate.Initialize<float>(Application.isPlaying);
			// Fails unless the delegate initializes as float and can both read and write.
			return success && _propertyDelegate.canRead && _propertyDelegate.canWrite;			
		}
	}
}
