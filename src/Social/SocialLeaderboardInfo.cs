/*
 * DB item for a leaderboard that holds its per-platform ids in platformKeys; ISocialKeyable.name
 * returns the Unity object's name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Social
{
    public class SocialLeaderboardInfo : DBItem, ISocialKeyable
    {
        public SocialPlatformKey[] platformKeys;

        public IEnumerable<SocialPlatformKey> GetSocialKeys()
        {
            return platformKeys;
        }

        string ISocialKeyable.name
        {
            get
            {
                return base.name;
            }
        }
    }
}
