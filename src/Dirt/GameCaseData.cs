/*
 * Decodes one loot case's unlock settings from a server JSON dictionary: the case item, a
 * free-unlock timer, a full unlock price, the ad target that skips the timer, and the rewards.
 * Decode sets every field in one pass and replaces earlier values.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
    /// <summary>
    /// Data that contains case unlock information.
    /// </summary>
    public class GameCaseData: IJsonDecoding {
        public GameCaseInfo info;
        public float freeUnlockTimer;
        public PaymentData unlockFullPrice;
        public Vellatix.Dirt.Ads.AdsTargetInfo skipTimerAds;
        public GameCaseRewardData[] rewards;


        void IJsonDecoding.Decode(IDictionary<string, object> jsonObject) {
            // The case info is looked up by the "name" key, not by a key matching the field.
            this.info = jsonObject.GetDBItem<GameCaseInfo>("name");
            this.freeUnlockTimer = jsonObject.GetSingle("freeUnlockTimer");
            this.unlockFullPrice = jsonObject.GetDecoding<PaymentData>("unlockFullPrice");
            this.skipTimerAds = jsonObject.GetDBItem<Vellatix.Dirt.Ads.AdsTargetInfo>("skipTimerAds");
            this.rewards = jsonObject.GetChildren<IDictionary<string, object>>("rewards").Select(r => new GameCaseRewardData { item = r.GetDBItem<DBItem>("item"), probability = r.GetSingle("probability"), minCount = r.GetInt32("minCount"), maxCount = r.GetInt32("maxCount") }).ToArray();
        }
    }
}
