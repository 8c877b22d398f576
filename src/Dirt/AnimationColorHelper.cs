/*
 * Copies the public color onto the widget every frame, in edit mode too, so animating this color
 * drives the widget.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	[ExecuteInEditMode]
	public class AnimationColorHelper : MonoBehaviour {
		public Color color;
		public UIWidget widget;

		void Update() {
			widget.color = this.color;
		}
	}
}
