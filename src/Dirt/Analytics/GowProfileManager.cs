/*
 * Copies selected server profile fields into a local dictionary and pushes that dictionary to a
 * GowProfileChangeSender module when any of the fields changes. While enabled it handles
 * ServerProfile.profileChanged by reading each configured key and comparing it with the last
 * stored value. Any difference is stored, and the whole dictionary is sent once per event.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt.Analytics
{
    public class GowProfileManager : MonoBehaviour
    {
        [Serializable]
        public class ProfileKeyData
        {
            public string key;

            public string customName;
        }

        public ProfileKeyData[] profileKeys;

        private GowProfileChangeSender _sender;

        /// <summary>
        /// Holds the last value seen for each profile name; it persists across events, so only
        /// differences trigger a send.
        /// </summary>
        private IDictionary<string, object> _profile = new Hash();

        private void Start()
        {
            _sender = AppModules.GetInstance<GowProfileChangeSender>();
        }

        private void OnEnable()
        {
            ServerProfile.profileChanged += OnProfileChanged;
        }

        private void OnDisable()
        {
            ServerProfile.profileChanged -= OnProfileChanged;
        }

        private void OnProfileChanged()
        {
            bool changed = false;
            IDictionary<string, object> data = AppModules.GetInstance<ServerProfile>().profileData.data;
            ProfileKeyData[] array = profileKeys;
            foreach (ProfileKeyData keyData in array)
            {
                string key = keyData.key;
                string profileName = key;
                // A custom name renames the entry: key level with customName player_level is
                // stored as player_level, and without one it is stored as level.
                if (!string.IsNullOrEmpty(keyData.customName))
                {
                    profileName = keyData.customName;
                }
                object value = data.GetValue(key);
                object previousValue = _profile.GetValue(profileName);
                // object.Equals compares boxed numbers and strings by value, so an unchanged value
                // read again does not count as a change.
                if (!object.Equals(value, previousValue))
                {
                    _profile.AddOrSet(profileName, value);
                    changed = true;
                }
            }
            if (changed)
            {
                UpdateProfile();
            }
        }

        public void UpdateProfile()
        {
            // If Start found no sender module, the profile is only written to the Unity log.
            if (_sender != null)
            {
                _sender.SendProfile(_profile);
                return;
            }
            Debug.LogFormat("No GOW profile sender. Profile: {0}", new object[]
            {
                _profile
            });
        }
    }
}
