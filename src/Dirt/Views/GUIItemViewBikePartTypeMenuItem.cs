/*
 * Backs a part-type entry, exposing all parts and pages of its container. It finds the page
 * holding this type's part on the menu bike, or on the profile's current bike when there is no
 * BikeMenu instance. It refreshes when the menu pages change.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellatix.Dirt.Views {
	public class GUIItemViewBikePartTypeMenuItem : GUIItemView {

		public BikePartTypeMenuItem menuItem { get { return this.GetItem<BikePartTypeMenuItem>(); } }

		public BikePartType partType { get { return this.menuItem.partType; } }

		public ReadOnlyCollection<BikePartData> bikeParts { get { return this.menuItem.pageContainer.bikeParts.AsReadOnly(); } }
		public ReadOnlyCollection<BikePartPageMenuItem> bikePartPages { get { return this.menuItem.pageContainer.pageMenuItems.AsReadOnly(); } }
		
		public BikePartPageMenuItem selectedPage {
			get {
				var bikeMenu = BikeMenu.instance;
				if(bikeMenu != null) {
					var menuBikePart = bikeMenu.bikeData.GetPart(partType);
					// Null when no page contains that part.
					return bikePartPages.FirstOrDefault(i => i.bikeParts.Contains(menuBikePart));
				} else {
					var profileBikePart = AppModules.GetInstance<ProfileBike>().currentBikeData.GetPart(partType);
					return bikePartPages.FirstOrDefault(i => i.bikeParts.Contains(profileBikePart));
				}
			}
		}

		protected virtual void OnEnable() {
			ProfileBikePartsMenu.pagesChanged += OnBehaviourUpdated;
		}

		protected virtual void OnDisable() {
			ProfileBikePartsMenu.pagesChanged -= OnBehaviourUpdated;
		}
	}
}
