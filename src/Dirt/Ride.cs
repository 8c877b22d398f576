/*
 * Runs a single race as one scene-wide component, from track setup through the countdown, crashes,
 * respawns and finish ranking. Awake registers the instance and calls the subclass's Initialize.
 * The protected setup steps share state and depend on each other: OnTrackCreated needs the created
 * track, and ResetCamera and CreateUnits need the camera module that InitModules resolves. After
 * StartRide, a countdown of _waitStartTime seconds passes on the RideTimer clock, and then two
 * coroutines keep every player's progress, checkpoint and ranking current. World Z between the
 * start and finish points is the progress axis, and player changes are announced through static
 * events.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    public abstract class Ride : MonoBehaviour
    {
        #region EVENTS

        /// <summary>
        /// The events are static, so listeners subscribe without holding a Ride reference; every
        /// raise goes through SafeInvoke.
        /// </summary>
        public static event Action unitsInited;
        public static event Action unitsCreated;
        public static event Action playersChanged;
        public static event Action clearState;

        public static event Action ridePreStart;
        public static event Action rideStart;
        public static event Action trackCreated;
        public static event Action ridePreFinish;
        public static event Action rideFinish;
        public static event Action localPlayerRespawn;
        public static event Action localPlayerDie;
        public static event Action localPlayerFinished;
        public static event Action rideReady;

        public static event Action<IRidePlayer> playerDie;
        public static event Action<IRidePlayer> playerRespawn;
        public static event Action<IRidePlayer> playerFinished;
        public static event Action rideQuit;

        public static event Action<IRidePlayer> playerBikeCreated;
        public static event Action<IRidePlayer> playerRiderCreated;
        public static event Action<IRidePlayer> playerRagdollCreated;

        #endregion

        #region INSPECTOR

        /// <summary>
        /// Countdown seconds between the start time given to StartRide and the real start; rideTime
        /// and each finish time subtract it.
        /// </summary>
        [SerializeField]
        private float _waitStartTime = 5;

        /// <summary>
        /// Fallback respawn delay used by CrashPlayer when a player's respawnCooldown is zero or
        /// negative.
        /// </summary>
        [SerializeField]
        private float _respawnTime = 3;

        /// <summary>
        /// Grace seconds the ride stays open after the first non-local player finishes; a negative
        /// value turns this off, and timeBeforeFinish then returns -1.
        /// </summary>
        [SerializeField]
        private float _waitFinishTime = -1;

        /// <summary>
        /// A track item index counts as a checkpoint when divisible by this; with 3, only indices
        /// 0, 3, 6 and so on save progress.
        /// </summary>
        [SerializeField]
        private int _itemsPerCheckpoint = 1;

        [SerializeField]
        private RideUnitInfo _unitInfo;

        /// <summary>
        /// When set, a respawning player is placed level with the leading living rider instead of
        /// at their own checkpoint.
        /// </summary>
        [SerializeField]
        private bool _useOtherPlayersSpawnPoints;

        /// <summary>
        /// Progress fraction (0 to 1) a rider must stay below to serve as a respawn reference, so
        /// nobody respawns next to someone near the finish.
        /// </summary>
        [SerializeField]
        private float _maxPlayerProgressForSpawn = 0.8f;

        #endregion

        #region FIELDS

        private static Ride _instance;

        private RideTimer _timer;

        /// <summary>
        /// _players keeps creation order; _playersByPosition holds the same players re-sorted by
        /// ranking.
        /// </summary>
        private List<IRidePlayer> _players = new List<IRidePlayer>();
        private List<IRidePlayer> _playersByPosition = new List<IRidePlayer>();

        private IRidePlayer _localPlayer;

        private RideCameraModule _rideCameraModule;

        /// <summary>
        /// -1 marks that the ride has not started or has not finished yet.
        /// </summary>
        private double _rideStartedTime = -1;
        private double _rideFinishedTime = -1;
        /// <summary>
        /// World X of each lane, indexed by a player's wayIndex.
        /// </summary>
        private float[] _baseSpawns;

        /// <summary>
        /// Maps a requested module type to the child component found for it; a failed lookup is
        /// stored as null as well until InitModules clears the cache.
        /// </summary>
        private Dictionary<Type, Component> _modulesCache = new Dictionary<Type, Component>();

        /// <summary>
        /// Generated track items in generation order; an index here is the point id used for
        /// checkpoints and spawn points.
        /// </summary>
        private ITrackItem[] _items;
        private bool _isRideStarted;

        /// <summary>
        /// Z of the start and finish points, the two ends of the progress axis.
        /// </summary>
        private float _startWorldZ;
        private float _endWorldZ;

        private Vector3 _startWorldPoint;
        private Vector3 _endWorldPoint;

        private TrackStart _trackStart;

        #endregion

        #region ABSTRACT METHODS

        protected abstract IEnumerable<IRidePlayer> GetAllPlayers();

        protected abstract void Initialize();

        public abstract string GetTrackString();

        protected abstract void LocalPlayerDie(IRidePlayer player);

        protected abstract void LocalPlayerFinished(IRidePlayer player);

        #endregion

        #region PROPERTIES

        public static Ride instance
        {
            get { return _instance; }
        }

        public Track track
        {
            get;
            private set;
        }

        public RideCameraModule rideCameraModule
        {
            get { return _rideCameraModule; }
        }

        public IRidePlayer localPlayer
        {
            get { return _localPlayer; }
        }

        public IList<IRidePlayer> players
        {
            get { return _players; }
        }

        public IList<IRidePlayer> playersByPosition
        {
            get { return _playersByPosition; }
        }

        public IEnumerable<IRidePlayer> finishedPlayers
        {
            // Lists finished players in creation order, not in ranking order.
            get { return players.Where(p => p.stateData.finished); }
        }

        public bool allPlayersFinished
        {
            // Also returns true when there are no players.
            get
            {
                for (int i = 0; i < _players.Count; i++)
                {
                    IRidePlayer player = _players[i];
                    if (!player.stateData.finished)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public bool isRideStarted
        {
            get { return _isRideStarted; }
        }

        public bool isRideFinished
        {
            get;
            private set;
        }

        public bool isRideQuited
        {
            get;
            private set;
        }

        public bool isRiderRestarted
        {
            get;
            protected set;
        }

        public float timeBeforeStart
        {
            // Example: start time 10, wait 5, timer 12 gives 3 seconds left; the clamp keeps the
            // value within 0 to _waitStartTime.
            get { return Mathf.Clamp((float)(rideStartedTime + _waitStartTime - timer), 0, _waitStartTime); }
        }

        public float timeBeforeFinish
        {
            get
            {
                // -1 means no grace window is running, either because no non-local finish has been
                // recorded yet or because the window is disabled.
                if (_rideFinishedTime < 0 || _waitFinishTime < 0)
                {
                    return -1;
                }

                return Mathf.Clamp((float)(rideFinishedTime + _waitFinishTime - timer), 0, _waitFinishTime);
            }
        }

        public double rideStartedTime
        {
            get { return _rideStartedTime; }
        }

        public double rideFinishedTime
        {
            get { return _rideFinishedTime; }
        }

        public double timer
        {
            // Reads 0 until InitModules has resolved the RideTimer module.
            get { return (_timer == null ? 0 : _timer.timer); }
        }

        public float rideTime
        {
            // Measured from the end of the countdown, so it is negative while the countdown runs;
            // start 10, wait 5, timer 20 gives 5.
            get { return (float)(timer - rideStartedTime - _waitStartTime); }
        }

        public RideUnitInfo unitInfo
        {
            get { return _unitInfo; }
        }

        public bool isLocalPlayerWin
        {
            // Finished players sort ahead of the rest, so this compares the fastest finisher with
            // the local player; with nobody finished it is true only if localPlayer is also null.
            get { return (playersByPosition.FirstOrDefault(p => p.stateData.finished) == localPlayer); }
        }

        public TrackStart trackStart
        {
            get{return _trackStart;}
        }

        public virtual bool canRestart
        {
            get { return false; }
        }

        public Vector3 startWorldPoint
        {
            get { return _startWorldPoint; }
        }

        public Vector3 endWorldPoint
        {
            get { return _endWorldPoint; }
        }

        public bool isRideReady
        {
            get;
            private set;
        }

        #endregion

        #region PUBLIC METHODS

        public virtual IPlayableInfo levelInfo
        {
            get { return null; }
        }

        public float respawnTime
        {
            get { return _respawnTime; }
        }

        public IRidePlayer GetPlayer(Rider rider)
        {
            return GetPlayer<IRidePlayer>(rider);
        }

        public T GetPlayer<T>(Rider rider) where T : class, IRidePlayer
        {
            if (rider == null)
            {
                throw new ArgumentNullException("rider");
            }

            // The as cast returns null when the matching player is not of type T.
            return players.FirstOrDefault(p => p.unit.rider == rider) as T;
        }

        public virtual float GetBotDifficult(IRidePlayer player)
        {
            // By default each call returns a fresh random value in the range 0 to 1.
            return UnityEngine.Random.Range(0f, 1f);
        }

        #endregion

        #region LIFECYCLE

        private void Awake()
        {
            // When CheckInstance reports a duplicate, the error is logged and Initialize is
            // skipped for this object.
            if (!MonoBehaviourUtils.CheckInstance(this, ref _instance))
            {
                Debug.LogError("Ride object duplicated");
                return;
            }

            Initialize();
        }

        #endregion

        #region INITIALIZING METHODS

        /// <summary> Creates Ride modules </summary>
        protected CustomYieldInstruction InitModules(bool immediate)
        {
            // The immediate flag is passed through to AsyncJobLoop unchanged.
            return new AsyncJobLoop<object>(this, C_InitModules(), immediate).AsYieldInstruction(true);
        }

        protected virtual RideInfo GetRideInfo()
        {
            return this.GetDBItem<RideInfo>();
        }

        /// <summary> Corutine for method @InitModules </summary>
        private IEnumerator C_InitModules()
        {
            // GetModule returns null while this is false, so no module is looked up before every
            // prefab exists.
            _hasRideModules = false;
            _modulesCache.Clear();

            RideInfo rideInfo = GetRideInfo();

            // Takes only enabled modules that are compatible with this ride's info, ordered by
            // their priority value.
            RideModuleInfo[] modules =
                DB.GetItems<RideModuleInfo>().Where(m => m.enabled && m.IsCompatible(rideInfo))
                .ToArraySorted(m => m.priority);
            foreach (RideModuleInfo moduleInfo in modules)
            {
                // Every module is cloned and reset against this transform; GetModule searches with
                // GetComponentInChildren, so modules are found only under the Ride.
                Transform module = DBUtils.LoadPrefab<Transform>(moduleInfo).Clone();
                module.name = moduleInfo.name;
                module.ResetPRS(transform);
                // Yielding once per module spreads the instantiation over several frames.
                yield return null;
            }

            _hasRideModules = true;

            // These lookups come after the flag is set; earlier calls would return null.
            _timer = GetModule<RideTimer>();
            _rideCameraModule = GetModule<RideCameraModule>();
        }

        #region TRACK CREATION

        /// <summary> Runs the track generation in corutine </summary>
        protected CustomYieldInstruction CreateTrack(bool immediate)
        {
            // Uses the first Track found in the scene, built from the layout string the subclass
            // provides.
            track = FindObjectOfType<Track>();
            return track.CreateTrack(GetTrackString(), immediate);
        }

        /// <summary> Called when the track is generated and the unit can be built </summary>
        protected void OnTrackCreated()
        {
            // Snapshots the generated items so point ids stay fixed for the rest of the ride.
            _items = track.generatedItems.ToArray();
            _trackStart = FindObjectOfType<TrackStart>();

            float trackPositionX = track.transform.position.x;

            // Example: a track at x = 100 with lines -2, 0, 2 gives lane X values 98, 100, 102.
            _baseSpawns = track.playerLines.SelectArray((x) => trackPositionX + x);

            _startWorldPoint = FindObjectOfType<RideStartPoint>().transform.position;
            _endWorldPoint = FindObjectOfType<RideFinishPoint>().transform.position;

            _startWorldZ = _startWorldPoint.z;
            _endWorldZ = _endWorldPoint.z;

            // Bounds are computed before trackCreated fires, so listeners can already read
            // GetSceneBounds.
            ResetTrackBounds();

            trackCreated.SafeInvoke();

            // Needs _rideCameraModule, so InitModules must have finished first.
            ResetCamera();
        }

        public void ResetTrackBounds()
        {
            // Starts from a default Bounds at the origin, so the result also always contains (0,
            // 0, 0).
            Bounds bounds = new Bounds();

            float startX = startWorldPoint.x;

            foreach (ITrackItem item in track.generatedItems)
            {
                TrackItemBounds itemBounds = TrackItemBounds.CreateBounds(item);
                Bounds b = itemBounds.bounds;
                // Each item's bounds are moved to the start X and widened by 20 on X, covering the
                // lanes while keeping the item's Y and Z extent; the change is also written back
                // to the item's TrackItemBounds.
                b.center = b.center.X(startX);
                b.size += new Vector3(20, 0, 0);
                itemBounds.bounds = b;
                bounds.Encapsulate(b);
            }

            bounds.Encapsulate(startWorldPoint);
            bounds.Encapsulate(endWorldPoint);

            _trackBounds = bounds;
        }

        protected void OnRideReady()
        {
            // Guards against firing rideReady more than once.
            if (!isRideReady)
            {
                isRideReady = true;
                rideReady.SafeInvoke();
            }
        }

        #endregion

        /// <summary> Prepares objects to cache </summary>
        /// <returns>Corutine object</returns>
        protected CustomYieldInstruction PrepareCache()
        {
            var loop = new AsyncJobLoop<object>(this, C_PrepareCacheLoop(), false);

            return loop.AsYieldInstruction(true);
        }

        IEnumerator C_PrepareCacheLoop()
        {
            // For each player, assets are cached first and then objects, with one frame yielded
            // per enumerator step.
            foreach (IRidePlayer player in players)
            {
                RideUnit unit = player.unit;

                {
                    IEnumerator assetsLoop = unit.C_PrepareAssetsCache();
                    while (assetsLoop.MoveNext())
                    {
                        yield return 0;
                    }
                }
                {
                    IEnumerator objectsLoop = unit.C_PrepareObjectsCache();
                    while (objectsLoop.MoveNext())
                    {
                        yield return 0;
                    }
                }
            }
        }

        protected void ResetCamera()
        {
            _rideCameraModule.ResetCameras();
        }

        #endregion

        #region GAME FUNCTIONS

        public void ClearRideState()
        {
            // Resets only the ride timing flags; per-player data is reset through ResetPlayer, and
            // isRideQuited and isRideReady stay as they are.
            _isRideStarted = false;
            _rideStartedTime = -1;
            isRideFinished = false;
            _rideFinishedTime = -1;
            isRiderRestarted = false;

            clearState.SafeInvoke();
        }



        public void StartRide(double startTime)
        {
            if (_isRideStarted)
            {
                Debug.LogWarning("Ride already started");
                return;
            }

            // Ranks the players once before the start so positions are valid during the countdown.
            UpdatePlayersResultPosition();

            Debug.Log("Ride started at " + startTime + "; current time " + timer);

            // The countdown ends at startTime + _waitStartTime on the ride clock, so a start time
            // already in the past shortens it or skips it.
            _rideStartedTime = startTime;
            _isRideStarted = true;

            ridePreStart.SafeInvoke();

            // Polls until the countdown reaches zero, and only then starts the progress and
            // ranking loops and raises rideStart.
            this.WaitWhile(r => r.timeBeforeStart > 0, () =>
            {
                this.RestartCoroutine(C_UpdateResultPositions);
                this.RestartCoroutine(C_UpdateLocalPlayersRidePecent);

                OnStartRide();

                rideStart.SafeInvoke();
            });
        }

        protected virtual void OnStartRide()
        {

        }

        #region SPAWN

        public void CompleteSpawn(BikeConstructor bike, IRidePlayer player)
        {
            // Finished players keep their position.
            if (player.stateData.finished)
            {
                return;
            }

            IRidePlayer spawnPlayer = GetSpawnPlayer(player);

            Vector3 point;
            // Before the real start, or without a suitable reference rider, the player goes to
            // their own checkpoint spawn point.
            if (spawnPlayer == null || !isRideStarted || timeBeforeStart > 0)
            {
                point = GetSpawnPoint(player.stateData.wayIndex, player.stateData.pointId);
            }
            else
            {
                Vector3 playerPosition = spawnPlayer.unit.bike.transform.position;

                // Uses this player's lane X with the reference rider's height and Z.
                point = CalculatePoint(player.stateData.wayIndex, playerPosition.y, playerPosition.z);

                RaycastHit hit;

                // Casts 100 units down from that point; on a hit the bike is put 5 units above the
                // ground, otherwise it keeps the reference height plus 0.5.
                if (Physics.Raycast(point, Vector3.down, out hit, 100f))
                {
                    point.y = hit.point.y + 5;
                }
            }

            bike.transform.position = point;
        }

        protected virtual IEnumerable<IRidePlayer> GetCameraPlayers()
        {
            yield return localPlayer;
        }

        /// <summary>
        /// Picks the living, unfinished rider with a bike who is furthest ahead but still below the
        /// progress cap; with a cap of 0.8 and riders at 0.5 and 0.85, the one at 0.5 is chosen.
        /// The filter uses live progress and the choice uses stored progress.
        /// </summary>
        private IRidePlayer GetSpawnPlayer(IRidePlayer player)
        {
            if (!_useOtherPlayersSpawnPoints)
            {
                return null;
            }

            return players.Except(player)
                .Where(p => !p.stateData.dead && !p.stateData.finished)
                .Where(p => p.unit.bike != null)
                .Where(p => GetRideProgress(p) < _maxPlayerProgressForSpawn)
                .MaxElementOrDefault(p => p.stateData.rideProgress);
        }

        /// <summary>
        /// Only X is moved to the player's lane; the ragdoll keeps its height and Z.
        /// </summary>
        public void CompleteSpawn(RiderRagdoll riderRagdoll, IRidePlayer player)
        {
            Rider rider = riderRagdoll.GetComponent<Rider>();
            {
                Vector3 position = GetSpawnPoint(player.stateData.wayIndex, player.stateData.pointId);
                rider.transform.position = rider.transform.position.X(position.x);
            }

            // The ragdoll's children, and the bike's when it exists, are moved to layer 12.
            riderRagdoll.gameObject.SetChildrenLayer(12);
            if (player.unit.bike != null)
            {
                player.unit.bike.gameObject.SetChildrenLayer(12);
            }
        }

        protected void SpawnPlayer(IRidePlayer player)
        {

            // The unit is rebuilt first so unit.bike exists, and dead is cleared before placing it
            // so CompleteSpawn and the progress code treat the player as alive.
            player.unit.RecreateUnit();
            player.stateData.dead = false;
            CompleteSpawn(player.unit.bike, player);

            playerBikeCreated.SafeInvoke(player);
            playerRiderCreated.SafeInvoke(player);
            playerRespawn.SafeInvoke(player);

            if (RidePlayerUtils.IsLocalPlayer(player))
            {
                localPlayerRespawn.SafeInvoke();
            }
        }

        #endregion

        /// <summary>
        /// Runs every frame until all players have finished, storing each player's progress and
        /// current point id.
        /// </summary>
        private IEnumerator C_UpdateLocalPlayersRidePecent()
        {
            while (!allPlayersFinished)
            {
                for (int i = 0; i < players.Count; i++)
                {
                    IRidePlayer player = players[i];

                    float rideProgress = GetRideProgress(player);
                    player.stateData.rideProgress = rideProgress;

                    // A dead player's current point is set to -1 and no checkpoint is taken.
                    if (player.stateData.dead)
                    {
                        player.stateData.currentPointId = -1;
                        continue;
                    }

                    BikeConstructor bike = player.unit.bike;

                    int pointId = GetRidePointId(bike.transform.position.z);
                    player.stateData.currentPointId = pointId;

                    // A checkpoint only ever moves forward: with 2 items per checkpoint, reaching
                    // item 5 saves nothing, while reaching item 6 with pointId 4 saves 6.
                    if (pointId % _itemsPerCheckpoint == 0 && pointId > player.stateData.pointId)
                    {
                        SetLocalPlayerCheckpointId(player, pointId);
                    }
                }

                yield return 0;
            }
        }

        /// <summary>
        /// During the countdown progress is 0 and after finishing it is 1; a dead player counts as
        /// standing at their checkpoint spawn point, and a player without a bike keeps the last
        /// stored value.
        /// </summary>
        public float GetRideProgress(IRidePlayer player)
        {
            if (!isRideStarted || timeBeforeStart > 0)
            {
                return 0;
            }

            if (player.stateData.finished)
            {
                return 1;
            }

            if (player.stateData.dead)
            {
                return GetRideProgress(GetSpawnPoint(player.stateData.wayIndex, player.stateData.pointId));
            }

            if (player.unit.bike != null)
            {
                return GetRideProgress(player.unit.bike.transform.position);
            }

            return player.stateData.rideProgress;
        }

        public float GetRideProgress(Vector3 worldPosition)
        {
            // InverseLerp clamps to 0 to 1; with a start at 0 and a finish at 400, z = 100 gives
            // 0.25.
            return Mathf.InverseLerp(_startWorldZ, _endWorldZ, worldPosition.z);
        }

        public float GetRidePosition(IRidePlayer player)
        {
            return GetRidePosition(player.stateData.rideProgress);
        }

        public float GetRidePosition(float rideProgress)
        {
            // Inverse of the world-position overload: it maps a progress fraction back to a world
            // Z.
            return Mathf.Lerp(_startWorldZ, _endWorldZ, rideProgress);
        }

        public int GetRidePointId(IRidePlayer player)
        {
            if (!isRideStarted || timeBeforeStart > 0)
            {
                return 0;
            }

            if (player.stateData.finished)
            {
                // A finished player is reported at the last item index.
                return _items.Length - 1;
            }

            if (player.stateData.dead)
            {
                return player.stateData.pointId;
            }

            if (player.unit.bike != null)
            {
                return GetRidePointId(player.unit.bike.transform.position.z);
            }

            return player.stateData.pointId;
        }

        /// <summary>
        /// Returns the last item whose start Z is strictly below the position, stopping at the
        /// first item that is not; with starts 0, 50, 100, a position of 75 gives 1, and a position
        /// of 0 or an empty list gives 0.
        /// </summary>
        public int GetRidePointId(float position)
        {
            int closestIndex = 0;
            for (int i = 0; i < _items.Length; i++)
            {
                ITrackItem item = _items[i];
                float itemStartPosition = TrackItemUtils.GetStartPoint(item).z;
                if (itemStartPosition >= position)
                {
                    break;
                }
                closestIndex = i;
            }

            return closestIndex;
        }

        /// <summary>
        /// A RideSpawnPoint inside the item takes priority; otherwise the item's start point
        /// supplies Y and Z.
        /// </summary>
        public Vector3 GetSpawnPoint(int wayId, int pointId)
        {
            ITrackItem item = _items[pointId];
            RideSpawnPoint spawnPoint = item.gameObject.GetComponentInChildren<RideSpawnPoint>();
            float z = spawnPoint != null ? spawnPoint.transform.position.z : TrackItemUtils.GetStartPoint(item).z;
            float y = spawnPoint != null ? spawnPoint.transform.position.y : TrackItemUtils.GetStartPoint(item).y;

            return CalculatePoint(wayId, y, z);
        }

        private Vector3 CalculatePoint(int wayId, float y, float z)
        {
            // ElementAtOrDefault gives 0 for a lane index outside _baseSpawns, which puts X at
            // world 0.
            float x = _baseSpawns.ElementAtOrDefault(wayId);
            // The point is lifted by 0.5 so the unit does not start inside the surface.
            return new Vector3(x, y + 0.5f, z);
        }

        /// <summary>
        /// Subclasses can override this to react when a player reaches a new checkpoint.
        /// </summary>
        protected virtual void SetLocalPlayerCheckpointId(IRidePlayer player, int pointId)
        {
            player.stateData.pointId = pointId;
        }

        public bool PlayerDie(IRidePlayer ridePlayer)
        {
            // Only a local player who is still alive is handed to the subclass; the return value
            // reports whether that happened.
            if (!ridePlayer.isLocal || ridePlayer.stateData.dead)
            {
                return false;
            }

            LocalPlayerDie(ridePlayer);

            return true;
        }

        public void CrashPlayer(IRidePlayer player, double crashTime)
        {
            // Marks the player dead before the ragdoll is placed, so progress queries use their
            // checkpoint.
            player.stateData.dead = true;
            player.unit.Crash();

            CompleteSpawn(player.unit.riderRagdoll, player);

            playerRagdollCreated.SafeInvoke(player);
            playerDie.SafeInvoke(player);

            if (RidePlayerUtils.IsLocalPlayer(player))
            {
                localPlayerDie.SafeInvoke();
            }

            if (!player.stateData.finished)
            {
                // The respawn deadline is on the ride clock: a crash at 42 with no cooldown and
                // _respawnTime 3 respawns once the timer reaches 45.
                float respawnTime = player.stateData.respawnCooldown;
                if (respawnTime <= 0)
                {
                    respawnTime = this._respawnTime;
                }
                StartCoroutine(C_WaitPlayerRespawn(player, crashTime + respawnTime));
            }
        }

        IEnumerator C_WaitPlayerRespawn(IRidePlayer player, double spawnTime)
        {
            // Polls every frame instead of waiting on real time, so the respawn follows the ride
            // clock.
            while (timer < spawnTime)
            {
                yield return 0;
            }

            SpawnPlayer(player);
        }

        #region FINISH

        public bool Finish(IRidePlayer player)
        {
            return RidePlayerFinished(player);
        }

        protected virtual bool RidePlayerFinished(IRidePlayer ridePlayer)
        {
            // Only a local player who has not finished is handed to the subclass; the return value
            // reports whether that happened.
            if (!ridePlayer.isLocal || ridePlayer.stateData.finished)
            {
                return false;
            }

            Debug.LogFormat("Player \"{0}\" finished with time: {1} s ", ridePlayer.playerId, rideTime);

            LocalPlayerFinished(ridePlayer);

            return true;
        }

        public void PlayerFinished(IRidePlayer player, double finishTime)
        {
            player.stateData.finished = true;
            // The finish time is measured from the end of the countdown, the same way as rideTime.
            player.stateData.rideTime = (float)(finishTime - _rideStartedTime - _waitStartTime);

            UpdatePlayersResultPosition();

            playerFinished.SafeInvoke(player);

            if (RidePlayerUtils.IsLocalPlayer(player))
            {
                localPlayerFinished.SafeInvoke();

                // When the local player finishes, the ride ends at once.
                FinishRide();
            }
            else if (!isRideFinished && _rideFinishedTime < 0 && _waitFinishTime >= 0)
            {
                // Sets the grace window back to when this player actually finished: if rideTime is
                // 60 now and the player finished at 58, the start becomes timer - 2.
                _rideFinishedTime = timer - (rideTime - player.stateData.rideTime);

                ridePreFinish.SafeInvoke();

                // Stops waiting early if the ride was finished by another path meanwhile.
                this.WaitWhile(r => r.timeBeforeFinish > 0 && !r.isRideFinished, () =>
                {
                    if (!isRideFinished)
                    {
                        FinishRide();
                    }
                });
            }
        }
        #endregion

        /// <summary>
        /// Finished players come first, ordered by ascending ride time; unfinished players follow,
        /// ordered by descending progress. Equal progress falls back to the previous position,
        /// which keeps the order steady because List.Sort is not stable.
        /// </summary>
        private int ComparePlayersResultPosition(IRidePlayer p1, IRidePlayer p2)
        {
            RidePlayerStateData data1 = p1.stateData;
            RidePlayerStateData data2 = p2.stateData;

            bool anyFinished = data1.finished || data2.finished;
            if (data1.finished == data2.finished)
            {
                if (anyFinished)
                {
                    return data1.rideTime.CompareTo(data2.rideTime);
                }

                if (data1.rideProgress == data2.rideProgress)
                {
                    return data1.rideResultPosition.CompareTo(data2.rideResultPosition);
                }

                return -data1.rideProgress.CompareTo(data2.rideProgress);
            }

            return !data1.finished ? 1 : -1;
        }

        /// <summary>
        /// Re-ranks every half second while anyone is still riding, then once more after the last
        /// finish.
        /// </summary>
        private IEnumerator C_UpdateResultPositions()
        {
            while (!allPlayersFinished)
            {
                UpdatePlayersResultPosition();
                yield return new WaitForSeconds(0.5f);
            }

            UpdatePlayersResultPosition();
        }

        protected void UpdatePlayersResultPosition()
        {
            // After sorting, positions are assigned from 1.
            _playersByPosition.Sort(ComparePlayersResultPosition);

            for (int i = 0; i < _playersByPosition.Count; i++)
            {
                IRidePlayer player = _playersByPosition[i];
                player.stateData.rideResultPosition = i + 1;
            }
        }

        public void FinishRide()
        {
            // FinishRide acts only once; later calls log a warning.
            if (isRideFinished)
            {
                Debug.LogWarning("Ride already finished");
                return;
            }

            UpdatePlayersResultPosition();

            isRideFinished = true;

            rideFinish.SafeInvoke();
        }


        public void Exit()
        {
            // Exit acts only once; later calls log a warning, and by default OnExit then returns
            // to the previous scene.
            if (isRideQuited)
            {
                Debug.LogWarning("Already quited");
                return;
            }

            isRideQuited = true;

            rideQuit.SafeInvoke();

            OnExit();
        }

        protected virtual void OnExit()
        {
            LoadPrevScene();
        }

        public virtual void Restart()
        {
            throw new NotImplementedException();
        }

        protected static void ResetPlayer(IRidePlayer player)
        {
            // Returns the player to the pre-ride state: checkpoint 0, alive, unfinished, no time,
            // no progress and no position.
            player.stateData.pointId = 0;
            player.stateData.dead = false;
            player.stateData.finished = false;
            player.stateData.rideTime = -1;
            player.stateData.rideProgress = 0;
            player.stateData.rideResultPosition = -1;
        }
        #endregion

        #region CREATING UNITS
        protected void CreateUnits()
        {
            // Destroys units left from an earlier build before the player list is replaced.
            foreach (IRidePlayer p in _players)
            {
                if (p.unit.IsAlive())
                {
                    Destroy(p.unit.gameObject);
                }
            }

            _players.SetItems(GetAllPlayers());
            // Ride ids are 1-based and follow playerId order, not list order.
            IRidePlayer[] sortedPlayers = _players.ToArraySorted(p => p.playerId);
            for (int i = 0; i < sortedPlayers.Length; i++)
            {
                sortedPlayers[i].stateData.playerRideId = i + 1;
            }
            _localPlayer = _players.FirstOrDefault(RidePlayerUtils.IsLocalPlayer);

            _playersByPosition.SetItems(_players);

            foreach (IRidePlayer player in players)
            {
                // The instantiate callback links the unit and the player to each other.
                RideUnit unit = ComponentUtils.Instantiate(DBUtils.LoadPrefab<RideUnit>(unitInfo),
                     (RideUnit u) =>
                     {
                         u.ridePlayer = player;
                         player.unit = u;
                     });
                unit.transform.ResetPRS(transform);
            }

            // Lanes are assigned before the first ranking; the camera call needs InitModules to
            // have run.
            UpdatePlayerWays();
            UpdatePlayersResultPosition();

            _rideCameraModule.SetPlayers(GetCameraPlayers().ToArray());

            unitsCreated.SafeInvoke();
        }

        protected virtual void UpdatePlayerWays()
        {
            // The local player always rides lane 0, and the others take lanes 1, 2 and so on in
            // list order; players [bot, local, bot] get lanes 1, 0, 2.
            int currentWayIndex = 0;
            foreach (IRidePlayer player in players)
            {
                RidePlayerStateData stateData = player.stateData;
                stateData.wayIndex = RidePlayerUtils.IsLocalPlayer(player) ? 0 : (++currentWayIndex);
            }
        }

        protected void InitUnits()
        {
            foreach (IRidePlayer player in players)
            {
                // Needs the units that CreateUnits built.
                player.unit.Init(player.playerData.bikeData, player.playerData.riderData);
            }

            unitsInited.SafeInvoke();
        }
        #endregion

        protected void PlayersChanged()
        {
            playersChanged.SafeInvoke();
        }

        private bool _hasRideModules;

        /// <summary>
        /// Returns null when there is no Ride or while modules are loading; otherwise the first
        /// lookup of each type is cached.
        /// </summary>
        public static T GetModule<T>() where T : Component
        {
            Ride ride = instance;
            if (ride == null)
            {
                Debug.LogWarning("No ride");
                return null;
            }

            if(!ride._hasRideModules)
            {
                return null;
            }

            Component module;
            if (!ride._modulesCache.TryGetValue(typeof(T), out module))
            {
                module = ride.GetComponentInChildren<T>();
                ride._modulesCache.Add(typeof(T), module);
            }
            return (T)module;
        }

        private Bounds _trackBounds;

        #region SCENE MANAGMENT
        public Bounds GetSceneBounds()
        {
            return _trackBounds;
        }

        protected void LoadPrevScene()
        {
            // Nothing happens when there is no previous scene.
            GameSceneInfo prevSceneInfo = (GameSceneInfo)Scenes.instance.prevScene;

            if (prevSceneInfo != null)
            {
                // The loading popup is shown before the current scene hides and hidden once the
                // previous scene is ready.
                Scenes.instance.LoadPrevScene(C_ScenePreHide(prevSceneInfo), null, C_ScenePreReady(prevSceneInfo));
            }
        }

        protected Coroutine ShowLoadingScreen(GameSceneInfo sceneInfo)
        {
            return GUIPopups.instance.Show(sceneInfo.loadingPopup);
        }

        protected Coroutine HideLoadingScreen(GameSceneInfo sceneInfo)
        {
            return GUIPopups.instance.Hide(sceneInfo.loadingPopup);
        }

        protected virtual IEnumerator C_ScenePreHide(GameSceneInfo sceneInfo)
        {
            yield return ShowLoadingScreen(sceneInfo);
        }

        protected virtual IEnumerator C_ScenePreReady(GameSceneInfo sceneInfo)
        {
            yield return HideLoadingScreen(sceneInfo);
        }

        #endregion
    }
}
