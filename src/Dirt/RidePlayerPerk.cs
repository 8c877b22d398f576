/*
 * Base for bike perks that sit under a RidePlayerPerks parent. It turns a base value and the
 * bike's perk bonus into an effective value.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RidePlayerPerk : MonoBehaviour
    {
        [System.NonSerialized]
        public RidePlayerPerks parent;

        public float GetPerkValueFromBikeData(float baseValue, PerkInfo perkInfo)
        {
            return GetPerkValue(baseValue, BikeUtils.GetPerkValue(perkInfo, parent.rideUnit.bikeData));
        }

        public float GetPerkCooldownValueFromBikeData(float baseValue, PerkInfo perkInfo)
        {
            return GetPerkCooldownValue(baseValue, BikeUtils.GetPerkValue(perkInfo, parent.rideUnit.bikeData));
        }

        //
        // CALCULATION
        //

        public static float GetPerkValue(float baseValue, float bonusValue)
        {
            // The bonus scales the value up; for example, base 100 with bonus 0.25 gives 125.
            return baseValue * (1f + bonusValue);
        }

        public static float GetPerkCooldownValue(float baseValue, float bonusValue)
        {
            // The bonus shortens the cooldown; for example, base 10 with bonus 0.25 gives 8.
            return baseValue / (1f + bonusValue);
        }
    }

    [DBPrefab(typeof(RidePlayerPerk))]
    public class RidePlayerPerkInfo : DBItem
    {
    }
}
