/*
 * Player lists shown while a ride loads, plus a version counter bumped by ServerMatchmaking on
 * each change.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class RoomLoadingData : IJsonDecoding
    {
        public RidePlayerData localPlayer;
        public RidePlayerData[] users;
        public RidePlayerData[] bots;
        public int version;

        /// <summary>
        /// Only users and bots are replaced; localPlayer and version are kept across refreshes.
        /// </summary>
        public void Decode(IDictionary<string, object> jsonObject)
        {
            users = LinqReplacement.ToArray(JsonCodingUtils.GetDecodings<RidePlayerData>(jsonObject, "users"));
            bots = LinqReplacement.ToArray(JsonCodingUtils.GetDecodings<RidePlayerData>(jsonObject, "bots"));
        }
    }
}
