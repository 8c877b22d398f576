/*
 * Sends JSON text to the other players as an RPC on a PhotonView with a fixed view ID, and on each
 * receiving client raises eventReceived with the text.
 */
using System;

namespace Vellatix.Dirt.Photon
{
    public class PhotonNetworkEventMessenger : UnityEngine.MonoBehaviour, INetworkEventMessenger
    {
        public event Action<string> eventReceived;

        public PhotonView photonView;
        
        /// <summary>
        /// Every client must use the same ID, because the RPC is routed to the view with a matching
        /// ID.
        /// </summary>
        public int photonViewId = 600;
        
        private void Awake()
        {
            photonView = GetComponent<PhotonView>();
            photonView.viewID = photonViewId;
        }

        public void SendEvent(string json)
        {
            PhotonUtils.RPC<string>(photonView, OnCustomEvent, PhotonTargets.Others, json);
        }

        /// <summary>
        /// The sender never receives its own message, because SendEvent targets only the other
        /// players.
        /// </summary>
        [PunRPC]
        protected void OnCustomEvent(string json)
        {
            CommonUtils.SafeInvoke(eventReceived, json);
        }
    }
}
