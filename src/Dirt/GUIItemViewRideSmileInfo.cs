/*
 * Exposes a SmileInfo item and its key bindings to the GUI; Use sends that smile to the
 * RideUnitSmiles on the local player's unit.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIItemViewRideSmileInfo : GUIDBItemView
    {
        #region Properties
        public SmileInfo info { get { return GetItem<SmileInfo>(); } }

        public KeyCode keyCode { get { return info.keyCode; } }
        public KeyboardInputKeyInfo keyboardKey { get { return info.keyboardKey; } }
        #endregion

        public void Use()
        {
            // Returns with a warning when there is no ride or no local unit, so the action does
            // nothing outside a ride.
            var ride = Ride.instance;
            if (ride == null)
            {
                Debug.LogWarning("No ride");
                return;
            }

            var unit = ride.localPlayer.unit;
            if (unit == null)
            {
                Debug.LogWarning("No local player unit");
                return;
            }

            var smiles = unit.GetComponent<RideUnitSmiles>();
            smiles.UseSmile(info);
        }
    }
}
