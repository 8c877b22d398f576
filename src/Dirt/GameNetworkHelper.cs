/*
 * Keeps one global MonoBehaviour that publishes the network components found on its own GameObject
 * through static fields, and wraps connecting, disconnecting and the best-region check as
 * coroutines. Awake fills the static interfaces and Start starts a region check, so other code can
 * only use them after Awake has run. Connecting and disconnecting both first wait until the
 * connector has no connect or disconnect in progress. The _disconnecting flag lets overlapping
 * CheckDisconnection calls share one disconnect, and the region check runs through a
 * CoroutineSingleton and is announced through bestRegionChecked.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Vellatix.Dirt
{
    public class GameNetworkHelper : MonoBehaviour, IDebuggable
    {
        /// <summary>
        /// Raised after every region check ends, whether or not a best region was found.
        /// </summary>
        public static event Action bestRegionChecked;
        public static IGameNetwork gameNetwork;
        public static INetworkConnector networkConnector;
        public static INetworkRegions networkRegions;

        public DebugSettings debugSettings { get { return _debugSettings; } }

        public static GameNetworkHelper instance { get { return _instance; } }

        [SerializeField]
        private DebugSettings _debugSettings;

        private bool _disconnecting = false;
        private bool _hasBestRegion = false;
        private CoroutineSingleton _checkBestRegion = new CoroutineSingleton();

        private static GameNetworkHelper _instance;

        private void Awake()
        {
            // When CheckGlobalInstance returns false the static interfaces below are left as they
            // were.
            if(!MonoBehaviourUtils.CheckGlobalInstance(this, ref _instance))
                return;

            // GetComponent looks only on this GameObject; a missing implementation leaves its
            // field null, and later calls through it would throw.
            gameNetwork = GetComponent<IGameNetwork>();
            networkConnector = GetComponent<INetworkConnector>();
            networkRegions = GetComponent<INetworkRegions>();
        }

        private void Start()
        {
            ResetBestRegion();
        }

        public Coroutine ConnectToRoom(string roomName, int playerCount)
        {
            return StartCoroutine(C_ConnectToRoom(roomName, playerCount));
        }

        /// <summary>
        /// Waits both before and after Connect, so an earlier transition settles first and the
        /// returned Coroutine ends only once the connector stops connecting or disconnecting.
        /// </summary>
        private IEnumerator C_ConnectToRoom(string roomName, int playerCount)
        {
            while(networkConnector.IsConnecting() || networkConnector.IsDisconnecting())
                yield return null;

            RoomConnectData roomData = new RoomConnectData()
            {
                roomName = roomName,
                maxPlayers = playerCount
            };

            NetworkConnectData networkData = new NetworkConnectData()
            {
                userName = GetUserName(),
                regionCode = Profile.instance.regionCode,
                roomData = roomData
            };

            networkConnector.Connect(networkData);

            while(networkConnector.IsConnecting() || networkConnector.IsDisconnecting())
                yield return null;
        }

        /// <summary>
        /// If already disconnected it returns null, so a caller yielding on it waits one frame; if
        /// a disconnect is running it waits on that one; otherwise it starts C_Disconnect.
        /// </summary>
        public Coroutine CheckDisconnection()
        {
            var disconnected = !gameNetwork.IsNetworkConnected();
            if(disconnected)
                return null;
            else if(_disconnecting)
                return MonoBehaviourUtils.WaitWhile(this, h => h._disconnecting);
            else
                return MonoBehaviourUtils.StartCoroutine(this, C_Disconnect);
        }

        private IEnumerator C_Disconnect()
        {
            // Set before the first yield, so a second CheckDisconnection in the same frame waits
            // on this disconnect instead of starting another.
            _disconnecting = true;
            DebuggableUtils.LogFormat(this, "Start disconnecting from {0}", gameNetwork.networkName);
            yield return MonoBehaviourUtils.StartCoroutine(this, C_DisconnectFromNetwork);
            DebuggableUtils.Log(this, "Finish disconnecting");
            _disconnecting = false;
        }

        private IEnumerator C_DisconnectFromNetwork()
        {
            while(networkConnector.IsConnecting() || networkConnector.IsDisconnecting())
                yield return null;

            // Checked only after the connector has settled, so Disconnect is not called when the
            // connection is already gone.
            if(gameNetwork.IsNetworkConnected())
            {
                networkConnector.Disconnect();

                while(networkConnector.IsDisconnecting())
                    yield return null;

                DebuggableUtils.LogFormat(this, "Disconnected from {0}", gameNetwork.networkName);
            }
        }

        /// <summary>
        /// Clearing the flag makes the following CheckBestRegion always start a fresh check.
        /// </summary>
        public void ResetBestRegion()
        {
            _hasBestRegion = false;
            CheckBestRegion();
        }

        /// <summary>
        /// Starts a check only while no best region is known; either way it returns a wait on the
        /// singleton's started flag, which ends at once when nothing is running.
        /// </summary>
        public Coroutine CheckBestRegion()
        {
            if(!_hasBestRegion)
                _checkBestRegion.Start(this, C_CheckBestRegion());

            return MonoBehaviourUtils.WaitWhile(this, i => i._checkBestRegion.started);
        }

        private IEnumerator C_CheckBestRegion()
        {
            Debug.Log("Start check best region");

            var start = Time.realtimeSinceStartup;
            networkRegions.CheckRegions();
            while(networkRegions.IsChecking())
                yield return 0;

            Debug.Log("Check time: " + (Time.realtimeSinceStartup - start));

            // If no best region was found the flag stays false, so the next CheckBestRegion runs
            // the check again.
            _hasBestRegion = networkRegions.HasBestRegion();
            CommonUtils.SafeInvoke(bestRegionChecked);
        }

        public string GetUserName()
        {
            var profile = AppModules.GetInstance<ServerProfile>();
            return profile.serverId;
        }
    }
}
