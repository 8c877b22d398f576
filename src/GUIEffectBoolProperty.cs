/*
 * Turns a bool property on once progress reaches a threshold, with optional inversion, and writes
 * only when the value would change.
 */
using UnityEngine;


namespace Vellatix
{
	public class GUIEffectBoolProperty : GUIEffect
	{
		[SerializeField]
		[PropertyDelegateSettings(typeof(object), typeof(bool))]
		PropertyDelegate _propertyDelegate;
		
		[SerializeField]
		bool _inverse;

		[SerializeField]
		float _enabledFrom = 0.5f;
		
		protected override void SetProgress(float percent)
		{
			bool current = _propertyDelegate.GetValue<bool>();
			// XOR with _inverse flips the result: with threshold 0.5, percent 0.7 gives true, or
			// false when inverted.
			bool target = (percent >= _enabledFrom) ^ _inverse;
			if (current != target)
			{
				PropertyDelegateUtils.Set(_propertyDelegate, target);
			}
		}

		protected override bool Initialize()
		{
			if (_propertyDelegate == null)
			{
				return false;
			}

			bool success = _propertyDelegate.Initialize<bool>(Application.isPlaying);
			// Both read and write access are required, because SetProgress reads the current value
			// before writing.
			return success && _propertyDelegate.canRead && _propertyDelegate.canWrite;			
		}
	}
}
