/*
 * Exposes the icon that BikePartRenderer holds for the bound bike part. The view refreshes only
 * when the renderer reports an update whose key matches that part's icon key.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class GUIItemViewBikePartDataIcon : GUIItemView {

		public bool manualLoading;

		public BikePartData partData { get { return this.GetItem<BikePartData>(); } }
		/// <summary>
		/// The icon getter passes true to GetIcon unless manualLoading is set, while CheckIcon
		/// always passes true.
		/// </summary>
		public Texture2D icon { get { return BikePartRenderer.GetIcon(this.partData, manualLoading == false); } }
		public bool hasIcon { get { return this.icon != null; } }

		protected virtual void OnEnable() {
			BikePartRenderer.updated += OnIconUpdated;
		}
		
		protected virtual void OnDisable() {
			BikePartRenderer.updated -= OnIconUpdated;
		}

		public void CheckIcon() {
			BikePartRenderer.GetIcon(partData, true);
		}

		void OnIconUpdated(int key) {
			var actualIconKey = BikePartRenderer.GetIconKey(partData);
			if(actualIconKey == key) {
				this.OnBehaviourUpdated();
			}
		}
	}
}
