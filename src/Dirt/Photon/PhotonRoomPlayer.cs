/*
 * Adapts a Photon player to the room player interface by reading its nickname, local flag and
 * master flag straight from it; isConnected is kept as a separate field.
 */
using UnityEngine;

namespace Vellatix.Dirt.Photon
{
    public class PhotonRoomPlayer : IRoomPlayer
    {
        public bool isConnected;

        public readonly PhotonPlayer photonPlayer;

        public PhotonRoomPlayer(PhotonPlayer photonPlayer)
        {
            this.photonPlayer = photonPlayer;
        }

        public string userName
        {
            get { return photonPlayer.NickName; }
        }

        public bool isLocal
        {
            get { return photonPlayer.IsLocal; }
        }

        public bool isRoomMaster
        {
            get { return photonPlayer.IsMasterClient; }
        }
    }
}
