/*
 * Decodes the server's room description, turning scene and room type into database items and
 * players into RidePlayerData, and fills the bot difficulty list from the same "bots" entries.
 * ServerMatchmaking creates it from the start-ride message and copies its users and bots into the
 * loading data.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class RoomData : IJsonDecoding
    {
        public string roomId;
        public RidePlayerData[] users;
        public RidePlayerData[] bots;
        public float[] botDifficults;
        public DateTime createdAt;
        public float waitUsersTime;
        public RideSceneInfo sceneInfo;
        public string trackString;
        public RideRoomInfo roomInfo;
        public string masterId;

        void IJsonDecoding.Decode(IDictionary<string, object> jsonObject)
        {
            roomId = JsonValuesUtils.GetString(jsonObject, "roomId");
            trackString = JsonValuesUtils.GetString(jsonObject, "track");
            // Scene and room type are resolved through GetDBItem rather than kept as raw strings.
            sceneInfo = JsonValuesUtils.GetDBItem<RideSceneInfo>(jsonObject, "scene");            
            roomInfo = JsonValuesUtils.GetDBItem<RideRoomInfo>(jsonObject, "roomType");            
            users = LinqReplacement.ToArray(JsonCodingUtils.GetDecodings<RidePlayerData>(jsonObject, "users"));
            bots = LinqReplacement.ToArray(JsonCodingUtils.GetDecodings<RidePlayerData>(jsonObject, "bots"));
            // Reads the "bots" entries a second time, taking each one's "difficult" value.
            botDifficults = LinqReplacement.ToArray(LinqReplacement.Select(JsonValuesUtils.GetChildren<IDictionary<string, object>>(jsonObject, "bots"), jo => JsonValuesUtils.GetSingle(jo, "difficult")));
            // The server clock's current time is passed as the default for createdAt.
            createdAt = JsonValuesUtils.GetDateTime(jsonObject, "createdAt", SyncTime.serverTimer.now);
            waitUsersTime = JsonValuesUtils.GetSingle(jsonObject, "waitUsersTime");
            masterId = JsonValuesUtils.GetString(jsonObject, "masterId");
        }
    }
}
