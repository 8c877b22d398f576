/*
 * Caches the enabled suits sorted by name on first access, and exposes the first of them as the
 * default suit, or null when none are enabled.
 */
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Dirt {
    public static class RiderSuitInfoUtils {
        // PUBLIC STATIC  --------------------------------------------------------------------------
        public static IEnumerable<RiderSuitInfo> sortedSuits {
            get {
                if (_suits == null) {
                    // Built once and never rebuilt, so later DB changes are not reflected.
                    _suits = DB.GetItems<RiderSuitInfo>().Where(s => s.enabled).ToArraySorted(s => s.name);
                }
                return _suits;
            }
        }

        public static RiderSuitInfo defaultSuit {
            get { return sortedSuits.FirstOrDefault(); }
        }

        // PRIVATE ---------------------------------------------------------------------------------
        private static RiderSuitInfo[] _suits;
    }
}
