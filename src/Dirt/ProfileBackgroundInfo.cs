/*
 * Describes a purchasable profile background record that has a texture, plus helpers that load the
 * texture and choose a background for a profile. Without a "userBackground" entry in profile data,
 * a default is taken from defaultBackgrounds by hashing the server id.
 */
using UnityEngine;
using System.Collections;
using Vellatix.Json;
using System.Collections.Generic;

namespace Vellatix.Dirt {
    [DBTexture("Texture")]
    public class ProfileBackgroundInfo : DBItem, IBuyable, IUnique {
        public int index;
        [NotNullField, DBItemMetaField]
        public PaymentData[] prices;
        [DBItemMetaField, NotNullField]
        public CurrencyRewardData[] exchangeRewards;

        PaymentData[] IBuyable.prices { get { return prices; } }
        string IUnique.name { get { return base.name; } }
    }

    public static class ProfileBackgroundInfoUtils {
        static object key {
            get { return typeof(ProfileBackgroundInfoUtils); }
        }

        public static ProfileBackgroundInfo[] defaultBackgrounds {
            get { return _queries.Query(key, k => DB.GetItems<ProfileBackgroundInfo>().Where(BuyableUtils.IsFreePayment).ToArraySorted(i => i.index)); }
        }

        public static ProfileBackgroundInfo[] backgrounds {
            get { return _queries.Query(key, k => DB.GetItems<ProfileBackgroundInfo>().ToArraySorted(i => i.index)); }
        }

        private static CachedQueries _queries = new CachedQueries();

        public static ProfileBackgroundInfo GetBackgroundById(string id) {
            // The hash is reduced modulo 117 and made non-negative before the modulo by the array
            // length. Example: a hash of 700 gives 700 % 117 = 115; with 4 defaults, 115 % 4 = 3.
            return defaultBackgrounds[Mathf.Abs(id.GetStableHashCode() % 117) % defaultBackgrounds.Length];
        }

        public static Texture2D GetTexture(this ProfileBackgroundInfo item) {
            // Loads the asset under the same "Texture" key that the class's DBTexture attribute
            // names.
            return item.Load<Texture2D>("Texture");
        }

        public static ProfileBackgroundInfo GetBackgroundOrDefault(this IDictionary<string, object> jsonObject, string serverId) {
            return jsonObject.GetDBItem("userBackground", GetBackgroundById(serverId));
        }
    }

}
