/*
 * Lazily builds and caches lookups over the DB: all enabled suits sorted by index, the suits
 * belonging to each rider, and the styles of each suit sorted by index. Each cache is filled on
 * first request and never refreshed, so items added to the DB afterwards are not seen.
 */
using System.Linq;
using System.Collections.Generic;

namespace Vellatix.Dirt {
    public static class RiderInfoUtils {
        // PUBLIC STATIC  --------------------------------------------------------------------------
        public static RiderSuitInfo[] suits {
            get {
                if (_suits == null) {
                    _suits = DB.GetItems<RiderSuitInfo>()
                    .Where(s => s.enabled)
                    .ToArraySorted(s => s.index);
                }
                return _suits;
            }
        }

        public static IEnumerable<RiderSuitInfo> GetSuits(this RiderInfo riderInfo) {
            RiderSuitInfo[] suits = _riderSuits.GetValue(riderInfo);
            if (suits == null) {
                // Unlike the suits property, this per-rider list is neither filtered by enabled
                // nor sorted.
                suits = DB.GetItems<RiderSuitInfo>().Where(p => p.rider == riderInfo).ToArray();
                _riderSuits.Add(riderInfo, suits);
            }
            return suits;
        }

        public static RiderSuitStyleInfo[] GetStyles(this RiderSuitInfo info) {
            RiderSuitStyleInfo[] styles = _styles.GetValue(info);
            if (styles == null) {
                styles = DB.GetItems<RiderSuitStyleInfo>()
                .Where(s => s.suit == info)
                .ToArraySorted(s => s.index);
                _styles.Add(info, styles);
            }
            return styles;
        }

        public static RiderSuitStyleInfo GetDefaultStyle(this RiderSuitInfo info) {
            // First throws when a suit has no styles, so every suit reaching this call must have
            // at least one style.
            return GetStyles(info).First();
        }

        // PRIVATE ---------------------------------------------------------------------------------
        private static readonly Dictionary<RiderInfo, RiderSuitInfo[]> _riderSuits = new Dictionary<RiderInfo, RiderSuitInfo[]>();
        private static readonly Dictionary<RiderSuitInfo, RiderSuitStyleInfo[]> _styles = new Dictionary<RiderSuitInfo, RiderSuitStyleInfo[]>();
        private static RiderSuitInfo[] _suits;
    }
}
