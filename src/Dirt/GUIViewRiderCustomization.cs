/*
 * Frame view that binds rider, suit and style selection to the shared rider menu. The menu
 * reference is taken on show, so every member needs at least one show before use. Selecting a suit
 * or style goes to the menu and then refreshes the view, and while the view is enabled the menu's
 * rider-changed event refreshes it as well.
 */
using Vellatix;


using UnityEngine;

namespace Vellatix.Dirt {
	public class GUIViewRiderCustomization : GUIViewFrame {
		RiderMenu _riderMenu;

		public RiderData currentRiderData {
			get { return _riderMenu.riderData; }
		}

		public RiderInfo currentRiderInfo {
			get { return currentRiderData.riderInfo; }
		}

		public RiderSuitInfo currentSuitInfo {
			get { return currentRiderData.suitInfo; }
			// Assigning routes through G_SelectSuit, so the view refreshes as well; the style
			// setter does the same.
			set { G_SelectSuit(value); }
		}

		public RiderSuitStyleInfo currentStyleInfo {
			get { return currentRiderData.styleInfo; }
			set { G_SelectStyle(value); }
		}

		protected override void OnShow() {
			_riderMenu = RiderMenu.instance;
		}

		void OnEnable() {
			// Refresh on rider changes is wired only while the view is enabled.
			RiderMenu.riderChanged += OnBehaviourUpdated;
		}

		void OnDisable() {
			RiderMenu.riderChanged -= OnBehaviourUpdated;
		}

		public void G_SelectSuit(RiderSuitInfo item) {
			_riderMenu.SetSuit(item);

			OnBehaviourUpdated();
		}

		public void G_SelectStyle(RiderSuitStyleInfo item) {
			_riderMenu.SetStyle(item);

			OnBehaviourUpdated();
		}

		public void G_Equip() {
			// Equipping goes straight to the menu without an explicit refresh here.
			_riderMenu.EquipSuit();
		}

		public void ResetStyle() {
			_riderMenu.ResetStyle();
		}
	}
}
