/*
 * Holds one racer's slot in an online ride: the fixed flags for the local user and for bots, the
 * live connection and readiness data, and the local finish record. isLocal decides which client
 * simulates the slot: the local user always does it, the master simulates bots, and the master
 * also takes over other players who have disconnected. playerType depends only on the fixed flags.
 */
using Vellatix.Dirt.Photon;

namespace Vellatix.Dirt
{
    public class RideNetworkPlayerSlot : IRidePlayer
    {
        public bool connected;

        /// <summary>
        /// Send time of the player's ready event; used to time the wait for missing players.
        /// </summary>
        public double readyAt;

        /// <summary>
        /// Ride time at the first local finish; it is compared with the finish time from the
        /// network.
        /// </summary>
        public float localRideTime;

        public bool localFinished;

        public readonly RidePlayerData playerData;

        readonly bool _isMe;

        readonly bool _isBot;

        readonly RidePlayerStateData _stateData = new RidePlayerStateData();

        public RideNetworkPlayerSlot(RidePlayerData playerData, bool isMe, bool isBot)
        {
            this.playerData = playerData;
            _isMe = isMe;
            _isBot = isBot;
        }

        public bool isMe
        {
            get { return _isMe; }
        }

        public bool isBot
        {
            get { return _isBot; }
        }

        public string playerId
        {
            get { return playerData.id; }
        }

        RidePlayerData IRidePlayer.playerData
        {
            get { return playerData; }
        }

        public bool isLocal
        {
            get
            {
                if (_isMe) return true;
                var network = GameNetworkHelper.gameNetwork;
                var isServer = !network.IsInRoom() || network.IsRoomMaster();
                if (_isBot) return isServer;
                // For example another player who drops out while this client is master becomes
                // local here and is driven by this client.
                return connected ? false : isServer;
            }
        }

        public RidePlayerType playerType
        {
            get
            {
                if (_isMe) return RidePlayerType.LocalPlayer;
                if (_isBot) return RidePlayerType.Bot;
                return RidePlayerType.OtherPlayer;
            }
        }

        public RideUnit unit { get; set; }

        public RidePlayerStateData stateData
        {
            get { return _stateData; }
        }
    }
}
