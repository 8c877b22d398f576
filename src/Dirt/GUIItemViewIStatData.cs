/*
 * Base stat line view that exposes the stat's info and value from the bound IStatData item.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class GUIItemViewIStatData : GUIItemView {
        public IStatData statData {
            get { return GetItem<IStatData>(); }
        }

        public DBItem statInfo {
            get { return statData.statInfo; }
        }

        public float statValue {
            get { return statData.statValue; }
        }

        /// <summary>
        /// Zero counts as positive, so a zero stat shows like a gain.
        /// </summary>
        public bool positive {
            get { return statValue >= 0f; }
        }
    }
}
