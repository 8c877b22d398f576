/*
 * Drives one connect request from start to a usable session. Connect records the request and
 * connects to the parsed region or, failing that, the best region. The static connectedToMaster
 * event then leads to the room step. If the request carries room data, the connector joins or
 * creates a hidden room, and the joinedRoom event starts a coroutine that waits for the server
 * timestamp before declaring success. The connecting and disconnecting flags stop requests from
 * overlapping. Library events are acted on only while connecting, so they can't advance a request
 * that isn't in progress.
 */
using System.Collections;

namespace Vellatix.Dirt.Photon
{
    public class PhotonNetworkConnector : UnityEngine.MonoBehaviour, INetworkConnector
    {
        public string gameVersion;
        
        /// <summary>
        /// Applied to both the send rate and the serialize rate in Awake only, so changing it later
        /// has no effect.
        /// </summary>
        public int sendRate = 20;

        /// <summary>
        /// Seconds of real time to wait for a nonzero server timestamp after the room is joined.
        /// </summary>
        public float timerSyncTimeout = 1.5f;

        /// <summary>
        /// Set by Disconnect and by a failed room step. It is cleared only when the library reports
        /// a disconnect.
        /// </summary>
        public bool disconnecting;
        
        public bool connecting;
        
        /// <summary>
        /// Set on success. Only Disconnect clears it; a failed attempt leaves it as it was.
        /// </summary>
        public bool connected;

        /// <summary>
        /// Holds the request from Connect until PhotonConnectedResult reads its room data.
        /// </summary>
        private NetworkConnectData _connectData;
        
        public bool busy
        {
            get
            {
                return connecting || disconnecting;
            }
        }

        /// <summary>
        /// With automatic lobby joining turned off, the connection stops at the master server and
        /// the room is joined explicitly in PhotonConnectedResult.
        /// </summary>
        private void Awake()
        {
            PhotonNetwork.autoJoinLobby = false;
            PhotonNetwork.sendRate = sendRate;
            PhotonNetwork.sendRateOnSerialize = sendRate;
        }

        public bool IsConnecting()
        {
            return connecting;
        }
        
        public bool IsDisconnecting()
        {
            return disconnecting;
        }

        void INetworkConnector.Connect(NetworkConnectData data)
        {
            Connect(data);
        }
        
        /// <summary>
        /// Returns false without changing anything while busy. True means an attempt has started,
        /// not that it succeeded.
        /// </summary>
        public bool Connect(NetworkConnectData data)
        {
            if (busy)
            {
                return false;
            }

            connecting = true;
            _connectData = data;
            // The player name is set before any connection or room join, so it is in place when
            // others see this player.
            PhotonNetwork.playerName = data.userName;

            // Already connected: the connect step is skipped and the room step begins at once, so
            // without room data the attempt finishes within this call.
            if (PhotonNetwork.connectedAndReady)
            {
                PhotonConnectedResult(true);
                return true;
            }
            
            // try connect to region if possible
            if (!string.IsNullOrEmpty(data.regionCode)
                && EnumUtils.TryParseEnum(data.regionCode, true, out CloudRegionCode result))
            {
                PhotonNetwork.ConnectToRegion(result, gameVersion);
                return true;
            }
            
            // connect to best region
            PhotonNetwork.ConnectUsingSettings(gameVersion);
            return true;
        }

        void INetworkConnector.Disconnect()
        {
            Disconnect();
        }
        
        /// <summary>
        /// Refused while busy, so an attempt already under way cannot be cancelled here.
        /// </summary>
        public bool Disconnect()
        {
            if (busy)
            {
                return false;
            }

            connected = false;
            disconnecting = true;
            ForceDisconnect();
            return true;
        }

        /// <summary>
        /// Pass true once the master connection exists, so the connection is dropped, and false
        /// when nothing was established.
        /// </summary>
        private void ConnectFailed(bool disconnect)
        {
            connecting = false;

            if (disconnect)
            {
                disconnecting = true;
                ForceDisconnect();
            }
        }

        private void ConnectSucceed()
        {
            connecting = false;
            connected = true;
        }

        private void ForceDisconnect()
        {
            PhotonNetwork.Disconnect();
        }

        private void PhotonConnectedResult(bool result)
        {
            if (!result)
            {
                ConnectFailed(false);
                return;
            }
            
            // check need to join to room/server
            var data = _connectData.roomData;
            if (data == null)
            {
                ConnectSucceed();
                return;
            }
            
            // try join or create room/server
            var roomName = data.roomName;
            // The room isn't visible, so it can be joined only by its exact name. The byte cast
            // wraps large values: maxPlayers 300 becomes 44.
            var roomOptions = new RoomOptions
            {
                IsVisible = false,
                IsOpen = true,
                MaxPlayers = (byte)data.maxPlayers
            };

            PhotonNetwork.JoinOrCreateRoom(roomName, roomOptions, TypedLobby.Default);
        }

        private void JoinRoomResult(bool result)
        {
            if (!result)
            {
                ConnectFailed(true);
                return;
            }
            
            // Joining the room is not yet success: synchronized server time is needed first.
            StartCoroutine(C_SyncNetwrokTime());
        }

        private IEnumerator C_SyncNetwrokTime()
        {
            // Real time ignores time scale. For example, with a timeout of 1.5 starting at 10.0,
            // the loop polls once per frame until 11.5.
            var endAt = UnityEngine.Time.realtimeSinceStartup + timerSyncTimeout;
            while (PhotonNetwork.ServerTimestamp == 0 && UnityEngine.Time.realtimeSinceStartup < endAt)
            {
                yield return 0;
            }

            // Checked again after the loop, so a timestamp that arrives on the last frame still
            // counts as success.
            var result = PhotonNetwork.ServerTimestamp != 0;
            SyncNetworkTimeResult(result);
        }

        private void SyncNetworkTimeResult(bool result)
        {
            if (!result)
            {
                ConnectFailed(true);
                return;
            }

            ConnectSucceed();
        }

        /// <summary>
        /// These are static events, so the handlers are removed in OnDisable to keep a disabled or
        /// destroyed connector from being called.
        /// </summary>
        private void OnEnable()
        {
            PhotonEvents.connectedToMaster += OnConnectedToMaster;
            PhotonEvents.failedToConnectToPhoton += OnFailedToConnectToPhoton;
            
            PhotonEvents.joinedRoom += OnJoinedRoom;
            PhotonEvents.joinRoomFailed += OnJoinRoomFailed;
            
            PhotonEvents.disconnectedPhoton += OnDisconnectedPhoton;
        }

        private void OnDisable()
        {
            PhotonEvents.connectedToMaster -= OnConnectedToMaster;
            PhotonEvents.failedToConnectToPhoton -= OnFailedToConnectToPhoton;
            
            PhotonEvents.joinedRoom -= OnJoinedRoom;
            PhotonEvents.joinRoomFailed -= OnJoinRoomFailed;
            
            PhotonEvents.disconnectedPhoton -= OnDisconnectedPhoton;
        }

        private void OnConnectedToMaster()
        {
            if (connecting)
            {
                PhotonConnectedResult(true);
            }
        }

        private void OnFailedToConnectToPhoton()
        {
            if (connecting)
            {
                PhotonConnectedResult(false);
            }
        }
        
        private void OnJoinedRoom()
        {
            if (connecting)
            {
                JoinRoomResult(true);
            }
        }

        private void OnJoinRoomFailed()
        {
            if (connecting)
            {
                JoinRoomResult(false);
            }
        }
        
        /// <summary>
        /// Cleared on any disconnect, whichever side started it, which ends the busy state.
        /// </summary>
        private void OnDisconnectedPhoton()
        {
            if (connecting)
            {
                StopAllCoroutines();
                ConnectFailed(false);
            }

            disconnecting = false;
        }
    }
}
