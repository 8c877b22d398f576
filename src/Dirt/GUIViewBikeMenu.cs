/*
 * Backs the bike menu screen with the current bike's stats, perks, power and new-part flags, and
 * with commands that reset the bike or show full stats. Both dependencies are fetched in OnShow,
 * so the properties need the view to be shown first. While the view is enabled it refreshes
 * whenever the profile's bike changes.
 */
using System;

namespace Vellatix.Dirt {
    public class GUIViewBikeMenu : GUIView {
        private BikeMenu _bikeMenu;
        private ProfileBike _profileBike;

        public bool showFullStats {
            get { return _bikeMenu.showFullStats; }
            set { _bikeMenu.showFullStats = value; }
        }

        public StatData[] currentBikeStats {
            get { return _profileBike.currentBikeStats; }
        }

        public PerkData[] currentBikePerks {
            get { return _profileBike.currentBikePerks; }
        }

        public int currentBikePower {
            get { return BikeUtils.CalculateBikePower(_profileBike.currentBikeData); }
        }

        /// <summary>
        /// Counts the parts the profile marks as new; hasNewPart stops at the first match instead
        /// of counting them all.
        /// </summary>
        public int newPartCount {
            get { return _profileBike.bikeParts.Count(_profileBike.IsNew); }
        }

        public bool hasNewPart {
            get { return _profileBike.bikeParts.Any(_profileBike.IsNew); }
        }

        private void OnEnable() {
            ProfileBike.bikeChanged += OnBehaviourUpdated;
        }


        private void OnDisable() {
            ProfileBike.bikeChanged -= OnBehaviourUpdated;
        }

        protected override void OnShow() {
            _bikeMenu = BikeMenu.instance;
            _profileBike = AppModules.GetInstance<ProfileBike>();
        }

        /// <summary>
        /// The data is reset first so that the rebuilt bike is made from the reset data.
        /// </summary>
        public void ResetBike() {
            _bikeMenu.ResetBikeData();
            _bikeMenu.RecreateCurrentBike();
        }

        public void ShowFullStats() {
            _bikeMenu.showFullStats = true;
        }

        public void HideFullStats() {
            _bikeMenu.showFullStats = false;
        }
    }
}
