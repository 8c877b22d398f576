/*
 * Shows one StatData item, exposing its stat info and raw value to the bound widgets.
 */
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt {
    public class GUIItemViewStatData : GUIItemView {
        public StatData statData {
            get { return GetItem<StatData>(); }
        }
        
        public StatInfo statInfo {
            get { return statData.statInfo; }
        }
        
        public float statValue {
            get { return statData.value; }
        }
    }
}
