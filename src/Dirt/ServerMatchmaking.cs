/*
 * Runs one ride-start request at a time. StartRide launches C_StartRide, which builds the request,
 * shows the loading screen and players popup, sends the target module's start-ride command, then
 * polls until room data arrives by server message or the server time reaches roomDataAt.
 * Start-ride and refresh-players messages update the request's loading data and raise
 * requestUsersChanged. On success the race scene is loaded and a cloned ride is given the request;
 * on failure the UI is hidden and a disconnect is checked. CloseRequest clears _request before
 * calling the callback.
 */
using System;
using System.Collections;
using UnityEngine;
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt
{
    public class ServerMatchmaking : MonoBehaviour
    {
        public static event Action requestUsersChanged;
        public static event Action startRideFailed;
        public static event Action<IPlayableInfo> startRide;

        [NotNullField]
        public GameServerMessageInfo startRideMessageInfo;
        [NotNullField]
        public GameServerMessageInfo refreshRoomPlayersMessageInfo;
        [NotNullField]
        public GUIPopupInfo playersPopup;

        public bool hasRequest { get { return _request != null; } }
        public MatchmakingRequest request { get { return _request; } }

        private MatchmakingRequest _request;

        /// <summary>
        /// Receivers exist only while enabled, so messages arriving while disabled are dropped.
        /// </summary>
        private void OnEnable()
        {
            GameServer.messageEvents.AddReceiver(startRideMessageInfo, OnStartRide);
            GameServer.messageEvents.AddReceiver(refreshRoomPlayersMessageInfo, OnRefreshRoomPlayers);
        }

        private void OnDisable()
        {
            GameServer.messageEvents.RemoveReceiver(startRideMessageInfo, OnStartRide);
            GameServer.messageEvents.RemoveReceiver(refreshRoomPlayersMessageInfo, OnRefreshRoomPlayers);
        }

        private void OnStartRide(GameServerMessage message)
        {
            // Setting roomData here is what ends the polling loop in C_WaitForRoomData; messages
            // with no open request are ignored.
            if(hasRequest)
            {
                _request.roomData = JsonCodingUtils.CreateDecoding<RoomData>(message.data);
                _request.loadingData.users = _request.roomData.users;
                _request.loadingData.bots = _request.roomData.bots;
                LoadingDataChanged();
            }
        }

        private void OnRefreshRoomPlayers(GameServerMessage message)
        {
            if(hasRequest)
            {
                _request.loadingData.Decode(message.data);
                LoadingDataChanged();
            }
        }

        /// <summary>
        /// When a request is already open it logs, returns false and never calls this callback.
        /// </summary>
        public bool StartRide(IPlayableInfo target, Action<bool> callback)
        {
            if(hasRequest)
            {
                Debug.LogError("Already has request");
                return false;
            }

            StartCoroutine(C_StartRide(target, callback));
            return true;
        }

        private void LoadingDataChanged()
        {
            if(_request != null)
            {
                // Listeners can compare version with a stored value to notice that users or bots
                // changed.
                ++_request.loadingData.version;
                CommonUtils.SafeInvoke(requestUsersChanged);
            }
        }

        private IEnumerator C_StartRide(IPlayableInfo target, Action<bool> callback)
        {
            // _request is set before the first yield, so a second StartRide in the same frame is
            // refused.
            _request = new MatchmakingRequest()
            {
                target = target,
                callback = callback
            };

            // The local player is built from Profile with the current bike; users and bots stay
            // empty until the server sends them.
            var localPlayerData = RidePlayerDataUtils.ToRidePlayerData(Profile.instance);
            localPlayerData.bikeData = AppModules.GetInstance<ProfileBike>().currentBikeData;

            _request.loadingData = new RoomLoadingData()
            {
                localPlayer = localPlayerData,
                users = new RidePlayerData[0],
                bots = new RidePlayerData[0]
            };

            AppModules.GetInstance<RideLoading>().Show();
            LoadingDataChanged();
            // The start-ride command is sent only after the players popup has finished showing.
            yield return GUIPopups.instance.Show(playersPopup);

            var module = target.GetModule();
            var command = GameServer.instance.CreateCommand(module.startRideCommand);
            JsonBaseUtils.Set(command.data, "item", target.name);
            yield return command.start();

            var commandSucceded = ServerCommandUtils.GetResultFlag(command);
            if(!commandSucceded)
            {
                OnRideStartFail();
                yield break;
            }

            // If roomDataAt is absent it becomes DateTime.MinValue, so the wait loop below ends at
            // once and the start fails unless room data already came.
            var roomDataAt = JsonValuesUtils.GetDateTime(command.result, "roomDataAt", default(DateTime));
            StartCoroutine(C_WaitForRoomData(roomDataAt));
        }

        private IEnumerator C_WaitForRoomData(DateTime roomDataAt)
        {
            var startedAt = Time.realtimeSinceStartup;

            Debug.Log("Wait for server data");

            while(_request.roomData == null && SyncTime.serverTimer.now < roomDataAt)
                yield return 0;

            if(_request.roomData != null)
            {
                // The request is passed by reference before CloseRequest nulls _request;
                // C_LoadRaceScene runs up to its first yield here, so startRide fires before the
                // callback gets true.
                StartCoroutine(C_LoadRaceScene(_request));
                CloseRequest(true);
            }
            else
            {
                Debug.LogError("No room data from server");
                OnRideStartFail();
            }
        }

        private IEnumerator C_LoadRaceScene(MatchmakingRequest request)
        {
            var roomData = request.roomData;
            var loadingData = request.loadingData;
            var sceneInfo = roomData.sceneInfo;

            CommonUtils.SafeInvoke(startRide, request.target);

            string myId = AppModules.GetInstance<ServerProfile>().serverId;
            // If the server's users list holds an entry with our serverId, it replaces the locally
            // built player.
            var localPlayer = LinqReplacement.FirstOrDefault(roomData.users, p => p.id == myId);
            if(localPlayer != null)
                loadingData.localPlayer = localPlayer;
            loadingData.users = roomData.users;
            loadingData.bots = roomData.bots;
            ++loadingData.version;
            CommonUtils.SafeInvoke(requestUsersChanged);

            yield return Scenes.instance.LoadScene(sceneInfo);

            var roomInfo = roomData.roomInfo;
            var ridePrefab = DBUtils.LoadPrefab<BaseRideNetwork>(roomInfo.rideInfo);
            var ride = ObjectUtils.Clone(ridePrefab);
            ride.matchmakingRequest = request;

            // The loading screen and popup stay up until the cloned ride reports it is ready.
            while(!ride.isRideReady)
                yield return 0;

            Debug.LogFormat("Detect \"{0}\" at {1} frame {2} seconds", "Ride ready flag", Time.frameCount, Time.realtimeSinceStartup);

            AppModules.GetInstance<RideLoading>().Hide();
            AppModules.GetInstance<RideLoading>().Clear();
            yield return GUIPopups.instance.Hide(playersPopup);

            Debug.LogFormat("Detect \"{0}\" at {1} frame {2} seconds", "Loading screen hided", Time.frameCount, Time.realtimeSinceStartup);
        }

        private void OnRideStartFail()
        {
            // Neither the popup hide nor CheckDisconnection is waited on here.
            GUIPopups.instance.Hide(playersPopup);
            AppModules.GetInstance<RideLoading>().Hide();
            AppModules.GetInstance<RideLoading>().Clear();
            GameNetworkHelper.instance.CheckDisconnection();
            // The request is closed before startRideFailed is raised, so its handlers already see
            // hasRequest as false.
            CloseRequest(false);
            CommonUtils.SafeInvoke(startRideFailed);
        }

        private void CloseRequest(bool result)
        {
            _request.failed = !result;
            var callback = _request.callback;
            // Cleared before the callback runs, so the callback may start a new ride through
            // StartRide.
            _request = null;
            CommonUtils.SafeInvoke(callback, result);
        }
    }
}
