/*
 * Drives the nitro perk. Once bike data exists, it resolves nitro power and cooldown from perks
 * and holds the cooldown at its start until the ride's countdown ends. It then binds to each
 * bike's BikeDynamicNitro. Every frame it marks nitro available only when the cooldown has
 * elapsed. It restarts the cooldown when the bike uses nitro while ready. Timing uses
 * realtimeSinceStartup, so Time.timeScale does not affect it.
 */
using System.Collections;

using UnityEngine;

namespace Vellatix.Dirt
{
    public class PlayerNitro : RidePlayerPerk
    {
        public float nitroEffectLength;
        public float nitroDefaultPower;
        public PerkInfo nitroPowerPerkInfo;

        public float nitroDefaultCooldown;
        public PerkInfo nitroCooldownPerkInfo;

        float _nitroPower;
        float _nitroCooldown;

        float _cooldownStartedAt;

        public float timer
        {
            get { return Time.realtimeSinceStartup; }
        }

        public float cooldownProgress
        {
            get
            {
                // Gives the fraction of the cooldown that has elapsed, clamped to 1; for example,
                // cooldown 10 with 4 seconds elapsed gives 0.4.
                return Mathf.InverseLerp(0f, _nitroCooldown, timer - _cooldownStartedAt);
            }
        }

        public bool cooldownReady
        {
            get
            {
                return cooldownProgress >= 1f;
            }
        }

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

            _nitroPower = GetPerkValueFromBikeData(nitroDefaultPower, nitroPowerPerkInfo);
            _nitroCooldown = GetPerkCooldownValueFromBikeData(nitroDefaultCooldown, nitroCooldownPerkInfo);

            Ride ride = Ride.instance;

            while (!ride.isRideStarted || ride.timeBeforeStart > 0f)
            {
                // Resetting on every frame makes the first cooldown count from the real ride
                // start, not from loading.
                _cooldownStartedAt = timer;
                yield return 0;
            }

            _cooldownStartedAt = timer;

            StartCoroutine(C_UpdateBike());
        }

        IEnumerator C_UpdateBike()
        {
            RideUnit rideUnit = parent.rideUnit;

            while (true)
            {
                while (rideUnit.bike == null)
                {
                    yield return (0);
                }

                // The lookup includes inactive children, and power and effect length are pushed
                // again for every new bike.
                BikeDynamicNitro bikeNitro = rideUnit.bike.GetComponentInChildren<BikeDynamicNitro>(true);
                bikeNitro.nitroPower = _nitroPower;
                bikeNitro.effectLength = nitroEffectLength;

                while (bikeNitro != null)
                {
                    // Restarting the cooldown before setting availability makes nitro show as
                    // unavailable on the same frame it is used.
                    if (cooldownReady && bikeNitro.usingNitro)
                    {
                        _cooldownStartedAt = timer;
                    }

                    bikeNitro.nitroAvailable = cooldownReady;
                    yield return 0;
                }
            }
        }
    }
}
