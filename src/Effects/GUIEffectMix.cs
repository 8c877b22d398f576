/*
 * Drives several effects from one progress value, passing each a progress remapped through its own
 * curve so one timeline shapes each effect differently.
 */
using UnityEngine;

namespace Vellatix.Effects
{
	public class GUIEffectMix : GUIEffect
	{
		public EffectData[] effects;
		
		protected override void SetProgress (float percent)
		{
			for (int i = 0; i < effects.Length; i++)
			{
				EffectData data = effects[i];
				data.effect.SetProgress(true, data.curve.Evaluate(percent));
			}
		}
		
		[System.Serializable]
		public class EffectData
		{
			public AnimationCurve curve;
			public GUIEffect effect;
		}
	}
}
