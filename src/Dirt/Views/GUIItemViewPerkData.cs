/*
 * Shows one perk, exposing its info and value and whether the value is a gain or a loss.
 */
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt.Views {
    public class GUIItemViewPerkData : GUIItemView {
        public PerkData perkData {
            get { return GetItem<PerkData>(); }
        }

        public PerkInfo perkInfo {
            get { return perkData.perkInfo; }
        }

        public float perkValue {
            get { return perkData.value; }
        }

        /// <summary>
        /// Zero counts as positive.
        /// </summary>
        public bool positive {
            get { return perkValue >= 0f; }
        }
    }
}
