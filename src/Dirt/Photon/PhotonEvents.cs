/*
 * Turns the networking library's named callback messages into static C# events that any object can
 * subscribe to. Awake points PhotonNetwork.SendMonoMessageTargets at a set holding only this
 * GameObject, so the callbacks are delivered to the private handlers below. Each handler logs its
 * own name when logging is on, then passes the matching static event to CommonUtils.SafeInvoke.
 * Because the events are static, subscribers such as the connector need no reference to this
 * component. Connection failure and custom authentication failure are only logged and raise no
 * event.
 */
using ExitGames.Client.Photon;
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Vellatix.Dirt.Photon
{
    public class PhotonEvents : MonoBehaviour
    {
        /// <summary>
        /// When true, every handled callback writes its method name to the Unity console through
        /// LogEvent.
        /// </summary>
        public bool log;

        // Called when connection is established with Photon (but does not handle games)
        public static event Action connectedToPhoton;
        
        // Called when connection is established with Photon's master and game server
        public static event Action connectedToMaster;
        
        // Called when connection to either Photons server cannot be established
        public static event Action failedToConnectToPhoton;
        
        // Called when connection is disconnected
        public static event Action disconnectedPhoton;
        
        // Called when lobby is joined
        public static event Action joinedLobby;
        
        // Called when lobby is left
        public static event Action leftLobby;

        // Called when room is created
        public static event Action createRoom;
        
        // Called when room cannot be created
        public static event Action createRoomFailed;
        
        // Called when room is joined
        public static event Action joinedRoom;
        
        // Called when room cannot be joined
        public static event Action joinRoomFailed;
                
        // Called when room is left
        public static event Action leftRoom;
                
        // Called when master-client-control is switched
        public static event Action masterClientSwitched;

        // Called when room's custom properties are changed
        public static event Action roomPropertiesChanged;
        
        // Called when another player joins your room
        public static event Action<PhotonPlayer> playerConnected;

        // Called when another player leaves your room
        public static event Action<PhotonPlayer> playerDisconnected;
        
        // Called when your player's custom properties are changed
        public static event Action playerPropertiesChanged;

        // Called when friend list is updated for online status
        public static event Action updatedFriendList;

        // Called when updated room list has been received (from Photon Cloud)
        public static event Action receivedRoomListUpdate;
        
        /// <summary>
        /// Each Awake replaces the target set with a new one holding only its own GameObject. If
        /// several instances exist, only the one that woke last receives callbacks.
        /// </summary>
        private void Awake()
        {
            var mono = new HashSet<GameObject> { gameObject };
            PhotonNetwork.SendMonoMessageTargets = mono;
        }

        /// <summary>
        /// Formats the message only when log is set, so leaving logging off costs just the flag
        /// check.
        /// </summary>
        private void LogEvent(string eventName)
        {
            if (log) Debug.LogFormat("Photon event: \"{0}\"", eventName);
        }

        // Called when connection is established with Photon (but does not handle games)
        private void OnConnectedToPhoton()
        {
            LogEvent(nameof(OnConnectedToPhoton));
            CommonUtils.SafeInvoke(connectedToPhoton);
        }

        // Called when connection is established with Photon's master and game server
        private void OnConnectedToMaster()
        {
            LogEvent(nameof(OnConnectedToMaster));
            CommonUtils.SafeInvoke(connectedToMaster);
        }

        // Called when connection to either Photons server cannot be established
        private void OnFailedToConnectToPhoton()
        {
            LogEvent(nameof(OnFailedToConnectToPhoton));
            CommonUtils.SafeInvoke(failedToConnectToPhoton);
        }

        /// <summary>
        /// None of these handlers is called from code here. The library finds them by method name,
        /// so renaming one stops its event from firing without any compile error.
        /// </summary>
        private void OnDisconnectedFromPhoton()
        {
            LogEvent(nameof(OnDisconnectedFromPhoton));
            CommonUtils.SafeInvoke(disconnectedPhoton);
        }

        private void OnJoinedLobby()
        {
            LogEvent(nameof(OnJoinedLobby));
            CommonUtils.SafeInvoke(joinedLobby);
        }

        private void OnLeftLobby()
        {
            LogEvent(nameof(OnLeftLobby));
            CommonUtils.SafeInvoke(leftLobby);
        }

        /// <summary>
        /// Raises createRoom, whose name differs from the callback's, so search by the event name
        /// when tracing subscribers.
        /// </summary>
        private void OnCreatedRoom()
        {
            LogEvent(nameof(OnCreatedRoom));
            CommonUtils.SafeInvoke(createRoom);
        }

        private void OnPhotonCreateRoomFailed()
        {
            LogEvent(nameof(OnPhotonCreateRoomFailed));
            CommonUtils.SafeInvoke(createRoomFailed);
        }

        private void OnJoinedRoom()
        {
            LogEvent(nameof(OnJoinedRoom));
            CommonUtils.SafeInvoke(joinedRoom);
        }

        private void OnPhotonJoinRoomFailed()
        {
            LogEvent(nameof(OnPhotonJoinRoomFailed));
            CommonUtils.SafeInvoke(joinRoomFailed);
        }

        private void OnLeftRoom()
        {
            LogEvent(nameof(OnLeftRoom));
            CommonUtils.SafeInvoke(leftRoom);
        }
        
        private void OnMasterClientSwitched()
        {
            LogEvent(nameof(OnMasterClientSwitched));
            CommonUtils.SafeInvoke(masterClientSwitched);
        }
        
        // Called when room's custom properties are changed
        private void OnPhotonCustomRoomPropertiesChanged()
        {
            LogEvent(nameof(OnPhotonCustomRoomPropertiesChanged));
            CommonUtils.SafeInvoke(roomPropertiesChanged);
        }

        // Called when player's custom properties are changed
        private void OnPhotonPlayerPropertiesChanged()
        {
            LogEvent(nameof(OnPhotonPlayerPropertiesChanged));
            CommonUtils.SafeInvoke(playerPropertiesChanged);
        }

        // Called when another player joins your room
        private void OnPhotonPlayerConnected(PhotonPlayer photonPlayer)
        {
            // The nickname is added to the log text so that joins of different players can be told
            // apart.
            LogEvent(nameof(OnPhotonPlayerConnected) + " " + photonPlayer.NickName);
            // Passes the joining player on to subscribers. The parameterless events carry no data,
            // so their subscribers must read the new state from PhotonNetwork.
            CommonUtils.SafeInvoke(playerConnected, photonPlayer);
        }

        // Called when another player leaves your room
        private void OnPhotonPlayerDisconnected(PhotonPlayer photonPlayer)
        {
            LogEvent(nameof(OnPhotonPlayerDisconnected) + " " + photonPlayer.NickName);
            CommonUtils.SafeInvoke(playerDisconnected, photonPlayer);
        }
                
        // Called when friend list is updated for online status
        private void OnUpdatedFriendList()
        {
            LogEvent(nameof(OnUpdatedFriendList));
            CommonUtils.SafeInvoke(updatedFriendList);
        }

        // Called when updated room list has been received (from Photon Cloud)
        private void OnReceivedRoomListUpdate()
        {
            LogEvent(nameof(OnReceivedRoomListUpdate));
            CommonUtils.SafeInvoke(receivedRoomListUpdate);
        }

        /// <summary>
        /// Only logged: no static event is raised, so subscribers cannot react to this callback
        /// through this class.
        /// </summary>
        private void OnConnectionFail() 
        {
            LogEvent(nameof(OnConnectionFail));
        }

        /// <summary>
        /// Like OnConnectionFail, this is only logged and notifies no subscriber.
        /// </summary>
        private void OnCustomAuthenticationFailed()
        {
            LogEvent(nameof(OnCustomAuthenticationFailed));
        }
    }
}
