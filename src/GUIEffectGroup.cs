/*
 * Forwards the same progress to a set of effects, which can be gathered from its children at
 * initialization.
 */
using UnityEngine;


namespace Vellatix
{
	[ExecuteInEditMode]
	public class GUIEffectGroup : GUIEffect
	{
		public GUIEffect[] effects;
		
		public bool getFromChildren;

		protected override bool Initialize()
		{
			if (getFromChildren)
			{
				// GetComponentsInChildren includes this object's own components, so this one is
				// excluded or SetProgress would call itself.
				effects = LinqReplacement.ToArray<GUIEffect>(
					ArrayUtils.Except<GUIEffect>(GetComponentsInChildren<GUIEffect>(), this));
			}

			return true;
		}
		
		protected override void SetProgress(float percent)
		{
			for (int i = 0; i < effects.Length; i++)
			{
				effects[i].SetProgress(true, percent);
			}
		}
	}
}
