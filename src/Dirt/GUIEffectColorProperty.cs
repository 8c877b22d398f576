/*
 * Color effect whose color is read and written through a property delegate set to a Color-typed
 * property, so any bound color field can be animated.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class GUIEffectColorProperty : GUIEffectColor {
		[PropertyDelegateSettings(null, typeof(Color))]
		public PropertyDelegate property;
		
		protected override bool Initialize() {
			return property.Initialize<Color>();
		}

		protected override Color GetCurrentColor() {
			return property.Get<Color>();
		}

		protected override void SetCurrentColor(Color color) {
			property.Set<Color>(color);
		}
	}
}
