/*
 * Finds a connection protocol that works and measures Photon cloud regions by connecting and then
 * disconnecting again. CheckRegions runs one coroutine through _checking that tries each entry of
 * protocols in order, writes it into the server settings before each attempt, and stops at the
 * first attempt that connects. Each attempt clears the saved best region, waits for the connector
 * to settle, records whether it connected, and closes the connection. The best region is kept in
 * Photon's preferences, and the pings are read later from the networking peer.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using ExitGames.Client.Photon;

namespace Vellatix.Dirt.Photon
{
    [RequireComponent(typeof(PhotonGameNetwork))]
    [RequireComponent(typeof(PhotonNetworkConnector))]
    public class PhotonNetworkRegions : MonoBehaviour, INetworkRegions
    {
        /// <summary>
        /// Tried in array order; an empty array makes a check end at once without any connection
        /// attempt.
        /// </summary>
        public ConnectionProtocol[] protocols;

        PhotonGameNetwork _gameNetwork;

        PhotonNetworkConnector _connector;

        /// <summary>
        /// Written at the end of each C_Check attempt and read by C_CheckQueue's loop condition to
        /// stop trying further protocols.
        /// </summary>
        bool _wasConnectSuccessfull;

        CoroutineSingleton _checking = new CoroutineSingleton();

        public CloudRegionCode bestRegionCode
        {
            get { return PhotonHandler.BestRegionCodeInPreferences; }
            set { PhotonHandler.BestRegionCodeInPreferences = value; }
        }

        void Awake()
        {
            _connector = this.GetComponent<PhotonNetworkConnector>();
            _gameNetwork = this.GetComponent<PhotonGameNetwork>();
        }

        public bool HasBestRegion()
        {
            // none means no region is known, which is also the state while a check attempt is
            // running.
            return bestRegionCode != CloudRegionCode.none;
        }

        public bool IsChecking()
        {
            return _checking.started;
        }

        public void CheckRegions()
        {
            _checking.Start(this, C_CheckQueue());
        }

        public string GetBestRegion()
        {
            return bestRegionCode.ToString();
        }

        /// <summary>
        /// As an iterator, its null checks run only when the sequence is enumerated; with no peer
        /// or no region list it logs and yields an empty sequence.
        /// </summary>
        public IEnumerable<KeyValuePair<string, int>> GetRegionPings()
        {
            if (PhotonNetwork.networkingPeer == null)
            {
                Debug.LogError("No PhotonNetwork.networkingPeer");
                yield break;
            }
            var regions = PhotonNetwork.networkingPeer.AvailableRegions;
            if (regions == null)
            {
                Debug.LogError("No PhotonNetwork.networkingPeer.AvailableRegions");
                yield break;
            }
            foreach (var region in regions)
            {
                yield return new KeyValuePair<string, int>(region.Code.ToString(), region.Ping);
            }
        }

        IEnumerator C_CheckQueue()
        {
            _wasConnectSuccessfull = false;
            for (int i = 0; i < protocols.Length && !_wasConnectSuccessfull; i++)
            {
                var protocol = protocols[i];
                Debug.LogFormat("Check regions with {0}", protocol);
                PhotonNetwork.PhotonServerSettings.Protocol = protocol;
                yield return StartCoroutine(C_Check());
            }
        }

        IEnumerator C_Check()
        {
            // Cleared first, so an attempt that fails to connect leaves no best region behind.
            bestRegionCode = CloudRegionCode.none;

            var networkData = new NetworkConnectData();
            _connector.Connect(networkData);
            while (_connector.IsConnecting() || _connector.IsDisconnecting())
            {
                yield return null;
            }
            bool connected = _gameNetwork.IsNetworkConnected();
            if (!connected)
            {
                Debug.LogWarning("Can't connect to photon");
            }

            if (connected)
            {
                // The connection is only needed to obtain region data, so it is closed, and the
                // coroutine waits until the connector is idle before reporting success.
                _connector.Disconnect();
                while (_connector.IsConnecting() || _connector.IsDisconnecting())
                {
                    yield return null;
                }
            }

            _wasConnectSuccessfull = connected;
        }
    }
}
