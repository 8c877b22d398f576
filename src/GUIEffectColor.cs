/*
 * Base color effect that blends between a start and an end color by progress and hands the result
 * to the subclass to apply.
 */
using UnityEngine;

namespace Vellatix {
	public abstract class GUIEffectColor : GUIEffect {
		public Color startColor = Color.white;
		public Color endColor = Color.white;

		protected abstract Color GetCurrentColor();
		protected abstract void SetCurrentColor(Color color);

		protected override void SetProgress(float percent) {
			// Lerp clamps progress to 0..1; 0.5 between white and black gives mid grey.
			var color = Color.Lerp(startColor, endColor, percent);

			SetCurrentColor(color);
		}
	}
}
