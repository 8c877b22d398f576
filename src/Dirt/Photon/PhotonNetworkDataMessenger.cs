/*
 * Sends raw payloads tagged with a byte code through the library's raise-event operation. While
 * enabled, every incoming event is passed on to dataReceived as its code and content.
 */
using System;

namespace Vellatix.Dirt.Photon
{
    public class PhotonNetworkDataMessenger : UnityEngine.MonoBehaviour, INetworkDataMessenger
    {
        public bool sendReliable;
        
        public event Action<byte, object> dataReceived;
        
        private void OnEnable()
        {
            PhotonNetwork.OnEventCall += OnEventCall;
        }

        private void OnDisable()
        {
            PhotonNetwork.OnEventCall -= OnEventCall;
        }

        /// <summary>
        /// The sender id is dropped, so listeners cannot tell which player sent the data.
        /// </summary>
        public void OnEventCall(byte eventCode, object content, int senderId)
        {
            CommonUtils.SafeInvoke(dataReceived, eventCode, content);
        }

        public int GetSendRate()
        {
            return PhotonNetwork.sendRate;
        }

        public void SendData(byte code, object data)
        {
            // sendReliable applies to every send from this component. All sends use the default
            // event options.
            PhotonNetwork.networkingPeer.OpRaiseEvent(code, data, sendReliable, RaiseEventOptions.Default);
        }
    }
}
