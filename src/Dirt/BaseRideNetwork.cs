/*
 * Runs an online race from matchmaking to exit. C_Initialize builds player slots from the room
 * data, marks bots ready, rejoins the network room, creates the track, spawns everyone and
 * announces the local player as ready. Custom events then drive the race: ready events let the
 * master broadcast a start, and the start event schedules the ride preStartDelay seconds after its
 * send time on the shared timer. C_WaitForPlayers covers players who never become ready, and
 * Photon room events refresh slot connection state and re-check the start. Crash and finish events
 * replay other players' results, and finish times are aligned with local times when the two are
 * close.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Vellatix.Dirt.Photon;

namespace Vellatix.Dirt
{
    public class BaseRideNetwork : Ride
    {
        public GUIFrameInfo playMenuInfo;

        public MatchmakingRequest matchmakingRequest;

        /// <summary>
        /// Seconds within which a finish time from the network is replaced by the locally measured
        /// one.
        /// </summary>
        public float maxRideResultDelay = 1f;

        public float maxTimeToWaitServerData = 30f;

        /// <summary>
        /// Seconds to wait after the latest human ready time before ForceStart runs.
        /// </summary>
        public float maxTimeToWaitPlayersReady = 5f;

        /// <summary>
        /// Seconds added to the start event's send time to get the common start time.
        /// </summary>
        public float preStartDelay = 3f;

        /// <summary>
        /// Holds users first, in room data order, followed by bots; it is rebuilt only by
        /// UpdatePlayers.
        /// </summary>
        readonly List<RideNetworkPlayerSlot> _allPlayers = new List<RideNetworkPlayerSlot>();

        RideNetworkService _networkService;

        RoomData _roomData;

        IPlayableInfo _levelInfo;

        public IGameNetwork gameNetwork
        {
            get { return GameNetworkHelper.gameNetwork; }
        }

        public bool inRoom
        {
            get { return gameNetwork.IsInRoom(); }
        }

        public bool isMaster
        {
            // Outside a room the local client counts as master, so it can send the start and drive
            // bots by itself.
            get { return !inRoom || gameNetwork.IsRoomMaster(); }
        }

        public bool wasConnected { get; private set; }

        public override IPlayableInfo levelInfo
        {
            get { return _levelInfo; }
        }

        protected override void Initialize()
        {
            ClearRideState();
            StartCoroutine(C_Initialize());
        }

        private IEnumerator C_Initialize()
        {
            yield return InitModules(false);

            _networkService = Ride.GetModule<RideNetworkService>();

            // Initialization stalls here until a matchmaking request is assigned.
            while (matchmakingRequest == null)
            {
                yield return 0;
            }

            _roomData = matchmakingRequest.roomData;
            _levelInfo = matchmakingRequest.target;

            UpdatePlayers(_roomData);

            // autoready for bots
            _allPlayers.Where(p => p.isBot).ForEach(p => p.stateData.ready = true);

            CreateUnits();

            Debug.LogFormat("Force disconnect from {0}", gameNetwork.networkName);
            // Disconnecting first makes the join start from a connected state of none, whatever
            // the previous scene left.
            yield return _networkService.DisconnectFromNetwork();

            Debug.LogFormat("Join room in {0}", gameNetwork.networkName);
            yield return _networkService.JoinRoom(_roomData);
            // Records whether the join succeeded; the race continues either way, and outside a
            // room the local client acts as master.
            wasConnected = inRoom;
            Debug.LogFormat("Joined to room: {0}", wasConnected);

            InitUnits();
            // Sets connected and ready for each other player based on who is actually in the room,
            // before the track and units exist.
            CheckNetworkPlayers();

            yield return CreateTrack(false);

            OnTrackCreated();

            yield return PrepareCache();

            foreach (var player in players)
            {
                ResetPlayer(player);
                SpawnPlayer(player);
            }

            UpdatePlayersResultPosition();

            // Announces readiness only after the track is built and all players are spawned, so a
            // start cannot come before this client can ride.
            _networkService.SendCustomEvent(OnPlayerReadyEvent, RidePlayerUtils.GetPlayerRideId(localPlayer));

            MonoBehaviourUtils.StartCoroutine(this, C_WaitForPlayers);
        }

        /// <summary>
        /// The user whose id equals this client's serverId becomes the local slot; every other user
        /// is another player, and bots are appended after all users.
        /// </summary>
        private void UpdatePlayers(RoomData roomData)
        {
            var serverId = AppModules.GetInstance<ServerProfile>().serverId;
            _allPlayers.Clear();
            foreach (var player in roomData.users)
            {
                if (player.id != serverId)
                {
                    _allPlayers.Add(new RideNetworkPlayerSlot(player, false, false));
                }
                else
                {
                    _allPlayers.Add(new RideNetworkPlayerSlot(player, true, false));
                }
            }
            foreach (var bot in roomData.bots)
            {
                _allPlayers.Add(new RideNetworkPlayerSlot(bot, false, true));
            }
        }

        protected override IEnumerable<IRidePlayer> GetAllPlayers()
        {
            return _allPlayers.Cast<IRidePlayer>();
        }

        /// <summary>
        /// A bot at position 2 in the room's bot list gets botDifficults[2]; ElementAtOrDefault
        /// gives 0 when the index is past the end of that list.
        /// </summary>
        public override float GetBotDifficult(IRidePlayer player)
        {
            if (_roomData == null)
            {
                Debug.LogWarning("No room data");
                return 0f;
            }
            if (RidePlayerUtils.IsBot(player))
            {
                var playerIndex = _roomData.bots.FirstIndexOf(d => d.id == player.playerId);
                return _roomData.botDifficults.ElementAtOrDefault(playerIndex);
            }
            return 0f;
        }

        public override string GetTrackString()
        {
            return _roomData.trackString;
        }

        protected override void LocalPlayerDie(IRidePlayer player)
        {
            if (RidePlayerUtils.IsGhost(player)) return;

            _networkService.SendCustomEvent(OnPlayerDieEvent, RidePlayerUtils.GetPlayerRideId(player));
        }

        /// <summary>
        /// The first finish seen here stores the local ride time once; later calls keep that first
        /// value.
        /// </summary>
        protected override bool RidePlayerFinished(IRidePlayer ridePlayer)
        {
            var player = (RideNetworkPlayerSlot)ridePlayer;
            if (!player.localFinished)
            {
                player.localFinished = true;
                player.localRideTime = rideTime;
                CheckPlayerRideTime(player);
            }
            return base.RidePlayerFinished(ridePlayer);
        }

        protected override void LocalPlayerFinished(IRidePlayer player)
        {
            _networkService.SendCustomEvent(OnPlayerFinishedEvent, RidePlayerUtils.GetPlayerRideId(player));
        }

        /// <summary>
        /// Needs both the local finish and the network finish before it can compare them.
        /// </summary>
        private void CheckPlayerRideTime(RideNetworkPlayerSlot player)
        {
            if (!player.localFinished) return;
            if (!player.stateData.finished) return;

            var localTime = player.localRideTime;
            var networkTime = player.stateData.rideTime;
            // For example a local time of 62.4 and a network time of 62.9 give a delay of 0.5,
            // under the default limit of 1, so 62.4 is kept and the positions are recomputed; a
            // 1.5 gap keeps the network time.
            var delay = networkTime - localTime;
            if (player.stateData.finished &&
                Mathf.Abs(delay) < maxRideResultDelay)
            {
                player.stateData.rideTime = localTime;
                UpdatePlayersResultPosition();
            }
        }

        /// <summary>
        /// Every receiver added here is removed in OnDisable, so a disabled ride gets no events.
        /// </summary>
        protected virtual void OnEnable()
        {
            RideNetworkService.AddEventReceiver(OnPlayerReadyEvent);
            RideNetworkService.AddEventReceiver(OnStartRideEvent);
            RideNetworkService.AddEventReceiver(OnPlayerDieEvent);
            RideNetworkService.AddEventReceiver(OnPlayerFinishedEvent);
            PhotonEvents.masterClientSwitched += RefreshNetworkPlayers;
            PhotonEvents.leftRoom += RefreshNetworkPlayers;
            PhotonEvents.playerConnected += OnPlayerStateChanged;
            PhotonEvents.playerDisconnected += OnPlayerStateChanged;
        }

        protected virtual void OnDisable()
        {
            RideNetworkService.RemoveEventReceiver(OnPlayerReadyEvent);
            RideNetworkService.RemoveEventReceiver(OnStartRideEvent);
            RideNetworkService.RemoveEventReceiver(OnPlayerDieEvent);
            RideNetworkService.RemoveEventReceiver(OnPlayerFinishedEvent);
            PhotonEvents.masterClientSwitched -= RefreshNetworkPlayers;
            PhotonEvents.leftRoom -= RefreshNetworkPlayers;
            PhotonEvents.playerConnected -= OnPlayerStateChanged;
            PhotonEvents.playerDisconnected -= OnPlayerStateChanged;
        }

        public RideNetworkPlayerSlot FindPlayer(string id)
        {
            var result = _allPlayers.FirstOrDefault(p => p.playerId == id);
            if (result == null)
            {
                Debug.LogWarning("Unknown player id: " + id);
            }
            return result;
        }

        public RideNetworkPlayerSlot FindPlayer(int ridePlayerId)
        {
            var result = _allPlayers.FirstOrDefault(p => RidePlayerUtils.GetPlayerRideId(p) == ridePlayerId);
            if (result == null)
            {
                Debug.LogWarning("Unknown ride player id: " + ridePlayerId);
            }
            return result;
        }

        void OnPlayerReadyEvent(NetworkEventData eventData)
        {
            // The sender id is an int, so this uses the ride player id lookup; unknown ids are
            // logged and ignored.
            var player = FindPlayer(eventData.senderId);
            if (player != null)
            {
                player.stateData.ready = true;
                // readyAt is what C_WaitForPlayers uses to time out the wait for players who are
                // still missing.
                player.readyAt = eventData.sendedAt;

                CheckStartRide();
            }
        }

        /// <summary>
        /// Only the master sends the start event; it may send it more than once, and receivers
        /// ignore it after the ride has started.
        /// </summary>
        public void CheckStartRide()
        {
            if (isRideStarted) return;

            // server
            if (isMaster)
            {
                // Bots are left out, because they are marked ready at setup, and so are other
                // players who are not in the room.
                var players = _allPlayers.Where
                    (p => p.isMe || (RidePlayerUtils.IsOtherPlayer(p) && p.connected));
                if (players.All(p => p.stateData.ready))
                {
                    _networkService.SendCustomEvent(OnStartRideEvent, RidePlayerUtils.GetPlayerRideId(localPlayer));
                }
            }
        }

        void OnStartRideEvent(NetworkEventData eventData)
        {
            if (!isRideStarted)
            {
                // For example a start sent at 100.0 with the default delay of 3 starts the ride at
                // 103.0 on every client that uses the same timer.
                var startTime = eventData.sendedAt + preStartDelay;
                this.WaitWhile(r => r.timer < startTime, () =>
                {
                    // Checked again when the wait ends, because another start event may already
                    // have started the ride.
                    if (!isRideStarted)
                    {
                        OnRideReady();
                        StartRide(startTime);
                    }
                });
            }
        }

        private void OnPlayerDieEvent(NetworkEventData eventData)
        {
            var player = FindPlayer(eventData.senderId);
            if (player != null)
            {
                CrashPlayer(player, eventData.sendedAt);
            }
        }

        private void OnPlayerFinishedEvent(NetworkEventData eventData)
        {
            var player = FindPlayer(eventData.senderId);
            if (player != null)
            {
                PlayerFinished(player, eventData.sendedAt);
                CheckPlayerRideTime(player);
            }
        }

        void OnPlayerStateChanged(PhotonPlayer photonPlayer)
        {
            RefreshNetworkPlayers();
        }

        public void RefreshNetworkPlayers()
        {
            CheckNetworkPlayers();
            CheckStartRide();
        }

        RideNetworkPlayerSlot GetMasterPlayer()
        {
            // Master slots are matched by comparing the room player's userName with slot player
            // ids.
            var masterRoomPlayer = gameNetwork.GetRoomMasterPlayer();
            return masterRoomPlayer != null ? FindPlayer(masterRoomPlayer.userName) : null;
        }

        IEnumerator C_WaitForPlayers()
        {
            // The loop cannot time out until the local slot is marked ready.
            while (!localPlayer.stateData.ready) { yield return 0; }
            var timeout = false;
            while (!isRideStarted && !timeout)
            {
                yield return 0;
                // Takes the human player who became ready most recently; while nobody is ready the
                // loop just waits.
                var lastPlayer = _allPlayers.Where(p => !p.isBot && p.stateData.ready)
                    .MaxElementOrDefault(p => p.readyAt);
                if (lastPlayer == null) continue;
                // For example a last ready time of 50.0 with a 5 second wait gives a forced start
                // at 55.0.
                var endWaitTime = lastPlayer.readyAt + maxTimeToWaitPlayersReady;
                if (timer >= endWaitTime)
                {
                    ForceStart(endWaitTime);
                    timeout = true;
                }
            }
            // Runs whether the ride started normally or the wait timed out.
            OnRideReady();
            Debug.LogFormat("Detect \"{0}\" at {1} frame {2} seconds", 
                "Ride ready", Time.frameCount, Time.realtimeSinceStartup);
        }

        /// <summary>
        /// Does not start the ride itself: the master kicks lagging players, and once Photon
        /// reports them gone the disconnect handler refreshes the slots and re-checks the start.
        /// </summary>
        void ForceStart(double time)
        {
            Debug.Log("Force start at: " + time);
            if (inRoom && isMaster)
            {
                var roomPlayers = gameNetwork.GetRoomPlayers();
                foreach (var player in _allPlayers)
                {
                    // Only players who are still in the room, marked connected and not ready are
                    // kicked.
                    var roomPlayer = roomPlayers.FirstOrDefault(p => p.userName == player.playerId);
                    if (roomPlayer != null && player.connected && !player.stateData.ready)
                    {
                        Debug.Log("Kick player with lags: " + player.playerId);
                        gameNetwork.KickPlayer(roomPlayer);
                    }
                }
            }
            else if (inRoom)
            {
                // A client whose master is unknown or not ready leaves the network.
                var masterPlayer = GetMasterPlayer();
                if (masterPlayer == null || !masterPlayer.stateData.ready)
                {
                    Debug.Log("Master have lags; Disconnect from photon");
                    _networkService.DisconnectFromNetwork();
                }
            }
        }

        /// <summary>
        /// Outside a room the room player list is empty, so every other player is marked
        /// disconnected.
        /// </summary>
        void CheckNetworkPlayers()
        {
            // check players status
            var roomPlayers = inRoom ? gameNetwork.GetRoomPlayers().ToArray() : ArrayUtils.EmptyArray<IRoomPlayer>();
            using (var iter = _allPlayers.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    var player = iter.Current;
                    if (RidePlayerUtils.IsOtherPlayer(player))
                    {
                        var connected = roomPlayers.Any(p => p.userName == player.playerId);
                        player.connected = connected;
                        // A missing player is set to ready so they never block the start; the OR
                        // means a ready flag, once set, is never cleared here.
                        player.stateData.ready |= !connected;
                    }
                }
            }

            PlayersChanged();
        }

        /// <summary>
        /// During a tutorial, leaving moves on to the next tutorial level instead of the previous
        /// scene.
        /// </summary>
        protected override void OnExit()
        {
            var tutorial = AppModules.GetInstance<Tutorial>();
            if (tutorial.currentTutorialLevel != null)
            {
                // Run next level
                tutorial.StartNextTutorialLevel();
            }
            else
            {
                LoadPrevScene();
            }
        }

        protected override IEnumerator C_ScenePreHide(GameSceneInfo sceneInfo)
        {
            // The loading screen is shown before disconnecting, so leaving the room happens behind
            // it.
            yield return ShowLoadingScreen(sceneInfo);

            yield return _networkService.DisconnectFromNetwork();
        }

        protected override IEnumerator C_ScenePreReady(GameSceneInfo sceneInfo)
        {
            if (playMenuInfo != null)
            {
                yield return GUIFrames.instance.Show(playMenuInfo);
            }

            yield return HideLoadingScreen(sceneInfo);
        }
    }
}
