/*
 * Plays effects one after another from a single progress value, giving each a slice of the
 * timeline proportional to its defaultTime.
 */
using UnityEngine;


namespace Vellatix
{
	public class GUIEffectQueue : GUIEffect
	{
		public GUIEffect[] effects;
		
		int _totalMilliseconds;
		
		protected override bool Initialize()
		{
			_totalMilliseconds = LinqReplacement.Sum<GUIEffect>(effects, GetEffectLength);
			return true;
		}
		
		protected override void SetProgress(float percent)
		{
			// Example: lengths of 1000 and 500 ms give 1500 ms total; percent 0.8 gives 1200, so
			// the first effect gets 1 and the second gets 200/500 = 0.4.
			int current = Mathf.FloorToInt(percent*_totalMilliseconds);

			foreach (GUIEffect effect in effects)
			{
				int length = GetEffectLength(effect);
				// InverseLerp clamps, so effects not yet reached (negative current) get 0 and
				// finished ones get 1.
				effect.SetProgress(true, Mathf.InverseLerp(0, length, current));
				current -= length;
			}
		}
		
		static int GetEffectLength(GUIEffect effect)
		{
			// A negative defaultTime counts as zero length.
			return SecondsToMilliseconds(Mathf.Max(0, effect.defaultTime));
		}
		
		static int SecondsToMilliseconds(float seconds)
		{
			return Mathf.FloorToInt(seconds*1000.0f);
		}
	}
}
