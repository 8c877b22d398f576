/*
 * Reads rate-prompt settings from the login result: whether the prompt is enabled, a lock, session
 * counts, a win streak and a winPlace value. Settings are applied only when the data has a
 * rateUsSettings child, and only then is hasSettings set. It is never reset afterwards.
 */
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt {
    public class ServerRateUsSettingLoader: MonoBehaviour, ILoginResultLoader {
        public bool hasSettings;
        public bool rateUsEnabled;
        /// <summary>
        /// These defaults apply until settings load.
        /// </summary>
        public int winStreakToAsk = 1;
        public int winPlace = 1;
        public int[] sessionsToAks;
        public LockData rateUsLock;


        void ILoginResultLoader.LoadLoginResult(IDictionary<string, object> data) {
            var rateUsData = data.GetChild<IDictionary<string, object>>("rateUsSettings");
            if(rateUsData != null) {
                this.LoadSettings(rateUsData);
                this.hasSettings = true;
            }
        }

        public void LoadSettings(IDictionary<string, object> data) {
            this.rateUsEnabled = data.GetBool("enabled");
            this.rateUsLock = data.GetDecoding<LockData>("lock");

            // The key string must match the incoming data exactly, spelling included.
            this.sessionsToAks = data.GetEnumerable<int>(JsonValuesUtils.ConvertToInt32, "sessionsToAks").ToArray();

            this.winStreakToAsk = data.GetInt32("winStreakToAsk");
            this.winPlace = data.GetInt32("winPlace");
        }
    }
}
