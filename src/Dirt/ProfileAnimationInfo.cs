/*
 * Describes a purchasable profile animation record, plus helpers that choose an animation for a
 * profile. When profile data has no "userAnimation" entry, a default is picked from
 * defaultAnimations by hashing the server id, so the same id maps to the same entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
    [DBText("Title")]
    public class ProfileAnimationInfo : DBItem, IBuyable, IUnique {
        public int index;
        public int animationIndex;
        [NotNullField, DBItemMetaField]
        public PaymentData[] prices;
        [DBItemMetaField, NotNullField]
        public CurrencyRewardData[] exchangeRewards;

        PaymentData[] IBuyable.prices { get { return prices; } }
        string IUnique.name { get { return base.name; } }
    }

    public static class ProfileAnimationInfoUtils {
        static object key {
            get { return typeof(ProfileAnimationInfoUtils); }
        }

        public static ProfileAnimationInfo[] defaultAnimations {
            get { return _queries.Query(key, k => DB.GetItems<ProfileAnimationInfo>().Where(BuyableUtils.IsFreePayment).ToArraySorted(i => i.index)); }
        }

        public static ProfileAnimationInfo[] animations {
            get { return _queries.Query(key, k => DB.GetItems<ProfileAnimationInfo>().ToArraySorted(i => i.index)); }
        }

        private static CachedQueries _queries = new CachedQueries();

        public static ProfileAnimationInfo GetById(string id) {
            // Example: a stable hash of -250 gives -250 % 117 = -16, made positive to 16; with 5
            // defaults, 16 % 5 = 1, so index 1 is used. The array must hold at least one entry,
            // because an empty one makes the modulo throw.
            return defaultAnimations[Mathf.Abs(id.GetStableHashCode() % 117) % defaultAnimations.Length];
        }

        public static ProfileAnimationInfo GetAnimationOrDefault(this IDictionary<string, object> jsonObject, string serverId) {
            return jsonObject.GetDBItem("userAnimation", GetById(serverId));
        }
    }

}
