/*
 * Pairs a platform with that platform's id string for an item. The extension methods scan an
 * item's keys in order and return the first key whose platform matches, or null when none matches.
 * They can log a warning when no key is found.
 */
using System;
using UnityEngine;

namespace Vellatix.Social
{
    [Serializable]
    public class SocialPlatformKey
    {
        public SocialPlatformInfo platformInfo;
        public string key;
    }

    public static class SocialPlatformKeyUtils
    {
        public static string GetKey(this ISocialKeyable keyable, SocialPlatformInfo platformInfo, bool warning)
        {
            foreach (var platformKey in keyable.GetSocialKeys())
            {
                // The first matching entry wins, so later duplicates for the same platform are
                // ignored.
                if (platformKey.platformInfo == platformInfo)
                {
                    return platformKey.key;
                }
            }

            if (warning)
            {
                Debug.LogWarning("Platform " + platformInfo + " doesn't supported this item " + keyable.name);
            }

            return null;
        }

        /// <summary>
        /// A matching entry whose key is null also counts as missing here.
        /// </summary>
        public static bool HasKey(this ISocialKeyable keyable, SocialPlatformInfo platformInfo)
        {
            return keyable.GetKey(platformInfo, false) != null;
        }

        public static string GetKey(this ISocialKeyable keyable, SocialPlatformInfo platformInfo)
        {
            return keyable.GetKey(platformInfo, true);
        }
    }
}
