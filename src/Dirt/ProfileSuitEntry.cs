/*
 * Tracks one rider suit's style as stored in the server profile against the style currently
 * selected, and keeps a RiderData built from the selected style. Reload reads the style mask and
 * the stored style. If the stored style belongs to another suit, it falls back to the suit's
 * default style. When reset is true, Reload also drops the current selection in favor of the
 * profile style. Setting currentStyleInfo rebuilds the RiderData, and Save writes the current
 * style into the given local data under this item's key.
 */
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt {
    public class ProfileSuitEntry : DBItemEntry<RiderSuitInfo> {
        private RiderSuitStyleInfo _currentStyleInfo;
        private RiderSuitStyleInfo _profileStyleInfo;
        private RiderData _currentRiderData;
        private int _stylesMask;

        public ProfileSuitEntry(RiderSuitInfo info) : base(info) {
        }

        // PROPERTIES ------------------------------------------------------------------------------
        public int stylesMask {
            get { return _stylesMask; }
        }

        public RiderSuitStyleInfo currentStyleInfo {
            get { return _currentStyleInfo; }
            set {
                _currentStyleInfo = value;
                _currentRiderData = CreateRiderData();
            }
        }

        public RiderData currentRiderData {
            get { return _currentRiderData; }
        }

        public RiderSuitStyleInfo profileStyleInfo {
            get { return _profileStyleInfo; }
        }

        public bool hasChanges {
            // Compared by reference. This becomes true once a selection differs from the last
            // loaded profile style, and is cleared by Reload with reset.
            get { return _profileStyleInfo != _currentStyleInfo; }
        }

        // PUBLIC ----------------------------------------------------------------------------------
        public void Reload(bool reset, ServerProfileData data) {
            _stylesMask = data.GetInt32(GetItemKey("stylesMask"), 0);
            RiderSuitStyleInfo style = data.GetDBItem<RiderSuitStyleInfo>(GetItemKey("style"), info.GetDefaultStyle());
            bool isValid = style.suit == info;
            if (!isValid) {
                Debug.LogWarning("Incorrect style");
                style = info.GetDefaultStyle();
            }
            _profileStyleInfo = style;
            if (reset) {
                _currentStyleInfo = _profileStyleInfo;
            }
            _currentRiderData = CreateRiderData();
        }

        public void Save(Hash localData) {
            JsonValuesUtils.Set(localData, GetItemKey("style"), currentStyleInfo);
        }

        public RiderData CreateRiderData() {
            return new RiderData(info, currentStyleInfo);
        }
    }
}
