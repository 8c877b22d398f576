/*
 * Keeps a damage meter for the local rider that drains on crash contacts, refills over time and
 * kills the player at zero. Start waits for bike data and resolves power and regen from perks. It
 * then starts the per-frame loop, which waits until the player is local. Contacts arrive through
 * the static CrashHandler.contact event; they only subtract damage and set a flag. The loop reads
 * and resets that flag each frame, so regen pauses on any frame that had a contact.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class PlayerDurability : RidePlayerPerk
    {
        public float durabilityDefaultPower;
        public PerkInfo durabilityPowerPerkInfo;

        public float durabilityDefaultRegen;
        public PerkInfo durabilityRegenPerkInfo;

        float _durabilityPower;
        float _durabilityRegen;
        float _durabilityValue;
        bool _hasContact;
        float _contactTime;

        public float contactRatio = 1f;

        public float durabilityProgress
        {
            // Gives a fill value from 0 to 1. Mathf.InverseLerp returns 0 while power is still 0,
            // before bike data loads.
            get { return Mathf.InverseLerp(0f, _durabilityPower, _durabilityValue); }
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

            _durabilityPower = GetPerkValueFromBikeData(durabilityDefaultPower, durabilityPowerPerkInfo);
            _durabilityRegen = GetPerkValueFromBikeData(durabilityDefaultRegen, durabilityRegenPerkInfo);

            StartCoroutine(C_Update());
        }

        void OnEnable()
        {
            CrashHandler.contact += OnContact;
        }

        void OnDisable()
        {
            CrashHandler.contact -= OnContact;
        }

        void ChangeDurabilityValue(float value)
        {
            // Keeps the value between 0 and power. For example, with power 100 and value 95,
            // adding 10 gives 100.
            _durabilityValue = Mathf.Clamp(_durabilityValue + value, 0f, _durabilityPower);
        }

        IEnumerator C_Update()
        {
            RideUnit rideUnit = parent.rideUnit;
            IRidePlayer ridePlayer = rideUnit.ridePlayer;

            while (!ridePlayer.isLocal)
            {
                yield return 0;
            }

            while (true)
            {
                while (ridePlayer.stateData.dead)
                {
                    _durabilityValue = 0f;
                    yield return 0;
                }

                // Each time the player comes back alive, the meter restarts full.
                _durabilityValue = _durabilityPower;

                while (!ridePlayer.stateData.dead)
                {
                    // PlayerDie is called on every frame the value sits at zero, until the state
                    // reports dead.
                    if (_durabilityValue <= 0f)
                    {
                        Ride.instance.PlayerDie(ridePlayer);
                    }
                    else if (!_hasContact)
                    {
                        // Adds regen for this frame; for example, regen 10 at deltaTime 0.02 adds
                        // 0.2.
                        ChangeDurabilityValue(_durabilityRegen * Time.deltaTime);
                        _contactTime = 0f;
                    }
                    else
                    {
                        _contactTime += Time.deltaTime;
                    }

                    _hasContact = false;
                    yield return 0;
                }
            }
        }

        void OnContact(CrashHandler.ContactData data)
        {
            if (data.player != parent.rideUnit.ridePlayer)
                return;

            float time = 1f;
            // Damage scales with the collision impulse; for example, impulse 5, contactRatio 1 and
            // power 2 give 10.
            float contactPower = data.coll.impulse.magnitude * contactRatio * data.power * time;
            ChangeDurabilityValue(-contactPower);

            _hasContact = true;
        }
    }
}
