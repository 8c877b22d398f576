/*
 * Once the player's bike data is loaded, sets the player's respawn cooldown. The value is the
 * ride's base respawn time divided by one plus the bike's perk bonus; for example, 6 seconds with
 * bonus 0.5 gives 4.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class PlayerRespawnCooldown : RidePlayerPerk
    {
        public PerkInfo respawnCooldownPerkInfo;

        void Start()
        {
            StartCoroutine(C_WaitForBikeData());
        }

        IEnumerator C_WaitForBikeData()
        {
            RideUnit rideUnit = parent.rideUnit;

            while (rideUnit.bikeData == null)
            {
                yield return 0;
            }

            float baseCooldown = Ride.instance.respawnTime;
            float playerRespawnCooldown = GetPerkCooldownValueFromBikeData(baseCooldown, respawnCooldownPerkInfo);
            rideUnit.ridePlayer.stateData.respawnCooldown = playerRespawnCooldown;
        }
    }
}
