/*
 * Backs one page of parts in the parts menu, exposing the page number and its parts. It picks the
 * page's part that sits on the menu bike when a BikeMenu instance exists, or on the profile's
 * current bike when none does. It refreshes when the menu pages change.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellatix.Dirt.Views {
	public class GUIItemViewBikePartPageMenuItem : GUIItemView {

		public BikePartPageMenuItem menuItem { get { return this.GetItem<BikePartPageMenuItem>(); } }

		public int pageNumber { get { return this.menuItem.pageNumber; } }
		public ReadOnlyCollection<BikePartData> bikeParts { get { return this.menuItem.bikeParts.AsReadOnly(); ; } }

		public BikePartData selectedBikePart {
			get {
				var bikeMenu = BikeMenu.instance;
				return bikeMenu != null ? menuBikePart : profileBikePart;
			}
		}

		public BikePartData menuBikePart {
			get {
				var bikeMenu = BikeMenu.instance;
				if(bikeMenu == null) {
					return null;
				}
				// Returns the first part of this page that is on the menu bike, or null when none
				// of them is.
				return this.bikeParts.FirstOrDefault(i => bikeMenu.bikeData.parts.Contains(i));
			}
		}

		public BikePartData profileBikePart {
			get {
				var currentBike = AppModules.GetInstance<ProfileBike>().currentBikeData;
				return bikeParts.FirstOrDefault(i => currentBike.parts.Contains(i));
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
