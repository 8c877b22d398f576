/*
 * Exposes the icon that BikeDataRenderer holds for the bound bike data. The view refreshes only
 * when the renderer reports an update whose key matches that bike's icon key.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class GUIItemViewBikeDataIcon : GUIItemView {

		public bool manualLoading;

		public BikeData bikeData { get { return this.GetItem<BikeData>(); } }
		/// <summary>
		/// The icon getter passes true as GetIcon's second argument unless manualLoading is set,
		/// while CheckIcon always passes true.
		/// </summary>
		public Texture2D icon { get { return BikeDataRenderer.GetIcon(this.bikeData, manualLoading == false); } }
		public bool hasIcon { get { return this.icon != null; } }

		protected virtual void OnEnable() {
			BikeDataRenderer.updated += OnIconUpdated;
		}
		
		protected virtual void OnDisable() {
			BikeDataRenderer.updated -= OnIconUpdated;
		}

		public void CheckIcon() {
			BikeDataRenderer.GetIcon(bikeData, true);
		}

		void OnIconUpdated(int key) {
			var actualIconKey = BikeDataRenderer.GetIconKey(bikeData);
			if(actualIconKey == key) {
				this.OnBehaviourUpdated();
			}
		}
	}
}
