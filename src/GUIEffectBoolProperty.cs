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
			bool v1 = _propertyDelegate.GetValue<bool>();
			bool v2 = (percent >= _enabledFrom) ^ _inverse;
			if (v1 != v2)
			{
				PropertyDelegateUtils.Set(_propertyDelegate, v2);
			}
		}

		protected override bool Initialize()
		{
			if (_propertyDelegate == null)
			{
				return false;
			}

			bool success = _propertyDelegate.Initialize<bool>(Application.isPlaying);
			return success && _propertyDelegate.canRead && _propertyDelegate.canWrite;			
		}
	}
}
