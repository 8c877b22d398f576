/*
 * Lets the local player report another player in a networked ride. It sends a server command that
 * carries an optional comment, both players' finish state and the connection status. Comments are
 * stored per player beforehand with SetComment and read when the report is sent. A player is
 * marked reported, and the static somePlayerReported event fires, only after the server callback
 * returns a positive result flag. Both comments and reported players are cleared at each ride
 * start.
 */
using Vellatix.Json;
using Vellatix.Server;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RideReportsModule : MonoBehaviour
    {
        public static event Action somePlayerReported;

        public GameServerCommandInfo reportCommand;

        HashSet<IRidePlayer> _reportedPlayers = new HashSet<IRidePlayer>();
        Dictionary<IRidePlayer, string> _comments = new Dictionary<IRidePlayer, string>();

        public bool PlayerReported(IRidePlayer player)
        {
            return _reportedPlayers.Contains(player);
        }

        public string GetComment(IRidePlayer player)
        {
            // Returns null when no comment was set for the player.
            return _comments.GetValue(player, null);
        }

        public void SetComment(IRidePlayer player, string comment)
        {
            _comments.AddOrSet(player, comment);
        }

        void OnEnable()
        {
            Ride.rideStart += ClearPlayers;
        }

        void OnDisable()
        {
            Ride.rideStart -= ClearPlayers;
        }

        void ClearPlayers()
        {
            _reportedPlayers.Clear();
            _comments.Clear();
        }

        public void ReportPlayer(IRidePlayer player)
        {
            // Reports need a networked ride; in any other ride the call only logs a warning.
            BaseRideNetwork network = Ride.instance as BaseRideNetwork;

            if (network == null)
            {
                Debug.LogWarning("No network ride");
                return;
            }

            IRidePlayer localplayer = network.localPlayer;

            ServerCommand command = GameServer.instance.CreateCommand(reportCommand);

            string comment = GetComment(player);
            command.data.Set("comment", comment);
            command.data.Set("playerId", player.playerId);
            command.data.Set("playerType", player.playerType.ToString());
            command.data.Set("playerFinished", player.stateData.finished);
            command.data.Set("playerFinishTime", player.stateData.rideTime);
            command.data.Set("playerFinishPosition", player.stateData.rideResultPosition);
            command.data.Set("senderFinishTime", localplayer.stateData.rideTime);
            command.data.Set("senderFinishPosition", localplayer.stateData.rideResultPosition);
            command.data.Set("wasConnected", network.wasConnected);
            command.data.Set("connected", GameNetworkHelper.gameNetwork.IsInRoom());

            // Runs when the command completes; a false result flag leaves the player unreported.
            command.callback = () =>
            {
                if (command.GetResultFlag())
                {
                    _reportedPlayers.Add(player);
                    CommonUtils.SafeInvoke(somePlayerReported);
                }
            };

            command.start();
        }
    }
}
