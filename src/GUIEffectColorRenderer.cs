/*
 * Color effect applied to a renderer's material, defaulting to the renderer on this object if none
 * is assigned.
 */
using UnityEngine;

namespace Vellatix {
	public class GUIEffectColorRenderer : GUIEffectColor {
		public Renderer target;
		public bool shared;
		
		protected override bool Initialize() {
			if (this.target == null) {
				this.target = GetComponent<Renderer>();
			}

			// Without a renderer, initialization fails.
			return this.target != null;
		}

		protected override Color GetCurrentColor() {
			return GetMaterial().color;
		}

		protected override void SetCurrentColor(Color color) {
			GetMaterial().color = color;
		}

		private Material GetMaterial() {
			// When shared, the shared material asset is edited, so every renderer using it changes
			// too; otherwise the renderer's own material instance is used.
			return this.shared ? this.target.sharedMaterial : this.target.material;
		}
	}
}
