/*
 * Effect that accepts progress updates and changes nothing, for a slot that needs an effect but no
 * visual.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class GUIEffectEmpty : GUIEffect {
		protected override void SetProgress(float percent) {
			// Do nothing
		}
	}
}
