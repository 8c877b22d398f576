/*
 * Implements IGameNetwork as thin queries and commands over PhotonNetwork's static state. Nothing
 * is cached, so every call reflects the current connection, room and player list. Players are
 * wrapped through the overridable CreatePlayer, so a subclass can change the wrapper type for both
 * GetRoomPlayers and GetRoomMasterPlayer.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt.Photon
{
    public class PhotonGameNetwork : UnityEngine.MonoBehaviour, IGameNetwork
    {
        string IGameNetwork.networkName => "Photon network";

        public bool IsNetworkConnected()
        {
            return PhotonNetwork.connected;
        }

        public bool IsNetworkReady()
        {
            return PhotonNetwork.connectedAndReady;
        }

        public bool IsInRoom()
        {
            return PhotonNetwork.inRoom;
        }

        public bool IsRoomMaster()
        {
            return PhotonNetwork.isMasterClient;
        }

        public bool IsConnecting()
        {
            return PhotonNetwork.connectionState == ConnectionState.Connecting;
        }

        public bool IsDisconnecting()
        {
            return PhotonNetwork.connectionState == ConnectionState.Disconnecting;
        }

        public int GetRoomPlayerCount()
        {
            return PhotonNetwork.playerList.Length;
        }

        public void CloseRoom()
        {
            // Call only while in a room. Clearing IsOpen stops further joins, while players
            // already inside stay.
            PhotonNetwork.room.IsOpen = false;
        }
        
        public double GetNetworkTime()
        {
            return PhotonNetwork.time;
        }
        
        public int GetNetworkTimeMilliseconds()
        {
            return PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds;
        }

        public IRoomPlayer GetRoomMasterPlayer()
        {
            var photonPlayer = PhotonNetwork.masterClient;
            return photonPlayer != null ? CreatePlayer(photonPlayer) : null;
        }

        /// <summary>
        /// The local player always comes first and is the only entry marked isConnected here. For
        /// example, two other players in the room give a list of three.
        /// </summary>
        public IList<IRoomPlayer> GetRoomPlayers()
        {
            var players = new List<IRoomPlayer>();
            var hostPlayer = CreatePlayer(PhotonNetwork.player);
            hostPlayer.isConnected = true;
            players.Add(hostPlayer);
            
            foreach (var photonPlayer in PhotonNetwork.otherPlayers)
            {
                players.Add(CreatePlayer(photonPlayer));
            }
            return players;
        }

        public void KickPlayer(IRoomPlayer player)
        {
            // Finds the player by nickname among the other players only, so the local player can
            // never be matched. With duplicate names only the first is kicked, and when no name
            // matches, null is passed on.
            var photonPlayer = LinqReplacement.FirstOrDefault<PhotonPlayer>(PhotonNetwork.otherPlayers, i => i.NickName == player.userName);
            PhotonNetwork.CloseConnection(photonPlayer);
        }

        /// <summary>
        /// Virtual factory, the single place where library players are wrapped.
        /// </summary>
        protected virtual PhotonRoomPlayer CreatePlayer(PhotonPlayer photonPlayer)
        {
            return new PhotonRoomPlayer(photonPlayer);
        }
    }
}
