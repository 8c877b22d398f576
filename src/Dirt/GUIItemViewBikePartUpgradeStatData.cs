/*
 * Shows an upgrade stat as a stat line and reports how the shown value differs from the part's
 * current value.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class GUIItemViewBikePartUpgradeStatData : GUIItemViewIStatData {
        public BikePartUpgradeStatData statData {
            get { return GetItem<BikePartUpgradeStatData>(); }
        }

        public float currentStatValue {
            get { return statData.currentValue; }
        }

        /// <summary>
        /// The inherited statValue minus currentValue, so 5 shown against a current 8 gives -3.
        /// </summary>
        public float deltaStatValue {
            get { return statValue - currentStatValue; }
        }

        public bool hasDelta {
            get { return deltaStatValue != 0f; }
        }
    }
}
