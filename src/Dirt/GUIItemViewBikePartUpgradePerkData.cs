/*
 * Shows an upgrade perk as a stat line and compares its shown value with the part's current value.
 * The same bound item is read both as BikePartUpgradePerkData here and as IStatData by the base
 * class.
 */
using Vellatix.Dirt.Views;
using UnityEngine;

namespace Vellatix.Dirt {
    public class GUIItemViewBikePartUpgradePerkData : GUIItemViewIStatData {
        public BikePartUpgradePerkData data {
            get { return GetItem<BikePartUpgradePerkData>(); }
        }

        public PerkData perkData {
            get { return data.perkData; }
        }

        public float currentStatValue {
            get { return data.currentValue; }
        }

        /// <summary>
        /// The shown value minus the current one, so 12 against a current 10 gives 2, and a drop
        /// gives a negative delta.
        /// </summary>
        public float deltaStatValue {
            get { return statValue - currentStatValue; }
        }

        public bool hasDelta {
            get { return deltaStatValue != 0f; }
        }
    }
}
