/*
 * Drives one bike at physics rate from a coroutine. Awake and Start cache the ride, unit, player
 * and emote data. A respawn event for this unit's player restarts the input loop and the
 * random-lean loop, and so does Start when the bike already exists. The input loop reads wheel
 * contact, the bike's pitch and periodic raycasts, chooses throttle, brake, tilt and nitro, and
 * sends them to the bike dynamic. The random-lean loop writes _crazyTilt, which the input loop
 * adds unless the bike was judged stuck in the last ten seconds, and death or scene hide stops
 * both loops.
 */
using UnityEngine;
using System.Collections;

namespace Vellatix.Dirt {

    public class RideBotAI : MonoBehaviour, IRideBotController {

        /// <summary>
        /// Used both as the force passed to the bike's ForceBrake after finishing and as the rate
        /// factor for easing tilt toward -0.1.
        /// </summary>
        public const float ForceBrake = 50f;

        Ride _ride;
        RideUnit _unit;
        IRidePlayer _player;
        RideBots _rideBots;

        /// <summary>
        /// Half-width of every difficulty-scaled random range below, so at 0 those randoms are
        /// always 0 and at 0.5 they span -0.5..0.5.
        /// </summary>
        float _difficult;

        RideUnitSmiles _unitSmiles;
        SmileInfo[] _smiles;

        /// <summary>
        /// Extra lean written by C_CrazyBot and added by C_UpdateInput; it is reset to 0 between
        /// lean actions.
        /// </summary>
        float _crazyTilt;
        int _nitroLeft;
        int _deadsCounter;
        /// <summary>
        /// Time.time when C_StuckTimer found the bike rocking without net progress; random lean is
        /// suppressed for ten seconds after it.
        /// </summary>
        float _stuckTime;
        IBikeDynamic _bikeDynamic;

        bool _hasForwardObstacle;
        bool _hasHorizontalObstacle;
        Vector3 _floorUp = Vector3.up;


        /// <summary>
        /// Both loops keep running only while this holds.
        /// </summary>
        public bool bikeExist { 
            get { return _bikeDynamic != null; }
        }

        void Awake() {
            _ride = Ride.instance;
            _unit = GetComponent<RideUnit>();
            _player = _unit.ridePlayer;
            _unitSmiles = GetComponent<RideUnitSmiles>();
            _smiles = _player.playerData.smilesPackInfo.smiles;
        }

        void Start() {
            _rideBots = _ride.GetComponentInChildren<RideBots>();

            // Sets up control for a bike that is already alive when the component starts, since
            // OnPlayerCreated otherwise runs only on the respawn event.
            if (!_player.stateData.dead && _unit.bike != null) {
                OnPlayerCreated(_player);
            }
        }

        public void SetDifficult(float difficult) {
            _difficult = difficult;
        }

        /// <summary>
        /// Every subscription is mirrored in OnDisable, so the static events do not keep calling a
        /// disabled component.
        /// </summary>
        void OnEnable() {
            Ride.playerRespawn += OnPlayerCreated;
            Ride.playerDie     += OnPlayerDie;
            Scenes.SceneHide   += OnSceneHide;
            Ride.rideStart     += OnRideStart;
            Ride.playerFinished += OnPlayerFinished;
        }

        void OnDisable() {
            Ride.playerRespawn -= OnPlayerCreated;
            Ride.playerDie     -= OnPlayerDie;
            Scenes.SceneHide   -= OnSceneHide;
            Ride.rideStart     -= OnRideStart;
            Ride.playerFinished -= OnPlayerFinished;
        }


        void OnRideStart() {
            ClearState();
            UseRandomSmile(0.25f);
        }

        void ClearState() {
            // Integer Random.Range excludes its maximum, so bots below difficulty 0.5 get 1 to 3
            // and harder ones get 0 to 2.
            _nitroLeft = _difficult < 0.5f ? Random.Range(1, 4) : Random.Range(0, 3);
            _deadsCounter = 0;
        }

        void OnPlayerCreated(IRidePlayer player) {
            // The events fire for every player, so each handler first checks that the player is
            // this unit's own.
            if (_player == player) {
                var bike = _unit.bike;
                _bikeDynamic = bike.GetComponent<IBikeDynamic>();

                // Returning here starts no loops, so a bike without the dynamic component is not
                // driven.
                if (_bikeDynamic == null) {
                    Debug.LogWarning("Bike exist but doesnt have dynamic component");
                    return;
                }

                MonoBehaviourUtils.RestartCoroutine(this, C_UpdateInput);
                MonoBehaviourUtils.RestartCoroutine(this, C_CrazyBot);
            }
        }

        void OnPlayerFinished(IRidePlayer player) {
            if (_player == player) {
                UseRandomSmile(0.5f);
            }
        }

        void OnSceneHide() {
            StopAllCoroutines();
        }

        void OnPlayerDie(IRidePlayer player) {
            if (_player == player) {
                // Deaths accumulate until ClearState on ride start. They also lengthen
                // C_CrazyBot's calm period. The emote chance is 0.25 * InverseLerp(0,10,n): 1
                // death gives 0.025, and 10 or more give the full 0.25.
                _deadsCounter++;
                StopAllCoroutines();
                UseRandomSmile(0.25f * Mathf.InverseLerp(0, 10, _deadsCounter));
            }
        }

        void UseRandomSmile(float probability) {
            // An emote is sent only if the roll passes, usages remain and the player is a bot.
            if (Random.value < probability &&
                _unitSmiles.currenUsages < _unitSmiles.maxUsages &&
                RidePlayerUtils.IsBot(_player)) {
                _unitSmiles.UseSmile(_smiles.RandomItem());
            }
        }

        /// <summary>
        /// Watches the bike's z position for three seconds. A net gain under 1 with total travel
        /// under 1 means the bike is not moving, so the player is reported dead through
        /// Ride.PlayerDie. A net gain under 1 with more total travel, for example rocking 0.8
        /// forward and 0.8 back, records _stuckTime instead.
        /// </summary>
        IEnumerator C_StuckTimer() {
            var bikeTransform = _bikeDynamic.transform;
            float startDistance = bikeTransform.position.z; 
            float prevDistance = startDistance;
            float currentDistance = startDistance;
            float sumDistance = 0f;

            float endTime = Time.time + 3f;

            // Steps one frame at a time, summing absolute per-frame movement so that
            // back-and-forth motion still counts.
            while(bikeExist && Time.time < endTime) {
                currentDistance = bikeTransform.position.z;
                sumDistance += Mathf.Abs(currentDistance - prevDistance);
                prevDistance = currentDistance;
                yield return 0;
            }

            float deltaDistance = currentDistance - startDistance;
            if (bikeExist && deltaDistance < 1f) {
                if (sumDistance < 1f) {
                    _ride.PlayerDie(_player);
                }
                else {
                    _stuckTime = Time.time;
                }
            }
        }

        IEnumerator C_CrazyBot() {
            _crazyTilt = 0f;

            // Calm period after spawn: with 2 deaths and difficulty 0.5, Random.Range(6,12)*2*0.75
            // gives 9 to 18 seconds; with no deaths it is 0.
            float postSpawnTimerModifier = 1f - _difficult * 0.5f;
            yield return new WaitForSeconds(Random.Range(6f, 12f) * _deadsCounter * postSpawnTimerModifier);

            while(true) {
                _crazyTilt = 0f;

                float independetRandom = Random.Range(-1f, 1f);
                float difficultRandom = Random.Range(-_difficult, _difficult);

                // The pause is at most 5 seconds and shrinks as the combined random's magnitude
                // nears 1.
                float nextActionDelay = (1f - Mathf.Abs(difficultRandom + independetRandom)) * 5f;
                yield return new WaitForSeconds(nextActionDelay);

                // Lean grows with difficulty: at 0 both terms vanish, so easy bots never lean at
                // random, while at 1 the lean spans -4..4 and lasts up to 3 seconds.
                _crazyTilt = (difficultRandom + independetRandom * _difficult) * 2f;
                float actionLength = Mathf.Abs(difficultRandom * independetRandom) * 3f;
                yield return new WaitForSeconds(actionLength);
            }
        }

        IEnumerator C_UpdateInput() {
            yield return new WaitForEndOfFrame();

            var bikeTransform = _bikeDynamic.transform;
            var bikeBody = bikeTransform.GetComponent<Rigidbody>();

            float torque = 0f;
            // The first nitro comes after 0 to 2+10*difficulty seconds of started time; later
            // waits span 0 to 5+30*difficulty.
            float waitNitroTimeLeft = Random.Range(0f, 2f + 10f * _difficult);
            float airTime = 0f;
            bool wasInAir = false;

            // Raycasts run every fourth pass, and a random start offset of 0..3 spreads bots
            // across different steps.
            int startPhysicsFrame = Random.Range(0, 4);
            int checkPhysicsDelay = 4;

            _hasForwardObstacle = false;
            _hasHorizontalObstacle = false;

            _floorUp = Vector3.up;

            var framesToUpdate = startPhysicsFrame;

            while(bikeExist) {
                // The ride must be flagged started and its countdown must reach zero; active also
                // excludes finished players, and only active bikes cast rays.
                bool started = _ride.isRideStarted && _ride.timeBeforeStart <= 0;
                bool finished = _player.stateData.finished;
                bool active = started && !finished;

                bool jump = false;
                bool nitro = false;
                float tilt = 0f;
                float brake = 0f;

                if (started) {
                    waitNitroTimeLeft -= Time.deltaTime;
                    torque = 1f;
                }

                var forwardWheel = _bikeDynamic.frontWheel;
                var rearWheel = _bikeDynamic.rearWheel;

                bool fWeelGround = forwardWheel.isGrounded;
                bool rWeelGround = rearWheel.isGrounded;

                Vector3 bikeUp = bikeTransform.up;
                _floorUp = Vector3.up;

                if (active) {
                    if (--framesToUpdate <= 0) {
                        framesToUpdate = checkPhysicsDelay;

                        // The short ray follows the bike's own facing from the front wheel, and
                        // the long one looks along world forward from the rear wheel; the results
                        // persist between casts.
                        _hasForwardObstacle    = Physics.Raycast(forwardWheel.transform.position, bikeTransform.forward, 3f);
                        _hasHorizontalObstacle = Physics.Raycast(rearWheel.transform.position, Vector3.forward, 6f);
                    }
                }

                bool inAir = !fWeelGround && !rWeelGround;
                if (inAir) {
                    airTime = wasInAir ? airTime + Time.fixedDeltaTime : 0f;
                }

                wasInAir = inAir;

                // Signed pitch of the bike's up vector against world up about world right, in the
                // degrees the thresholds below use.
                float deltaDiff = MathUtils.GetAngleBetween(_floorUp, bikeUp, Vector3.right);

                float independetRandom = Random.Range(-1f, 1f);
                float difficultRandom  = Random.Range(-_difficult, _difficult);

                // With difficulty 0 senceModifier spans 0.9..1.1 and tiltModifier 0.8..1.2; at
                // difficulty 1 they widen to 0.7..1.3 and 0.4..1.6.
                float senceModifier = 1f - difficultRandom * 0.2f - independetRandom * 0.1f;
                float tiltModifier  = 1f - difficultRandom * 0.4f - independetRandom * 0.2f;

                if (started && _hasForwardObstacle) {
                    // The air and ground checks below overwrite this obstacle lean whenever they
                    // apply.
                    tilt = -1f * tiltModifier;
                }

                float criticalAirDif = -35f * senceModifier;
                float criticalForwardGroundDif = -15f * senceModifier;
                float criticalRearGroundDif = 30f * senceModifier;

                // The correction grows with overshoot: a pitch of -80 with senceModifier 1 gives
                // |(-80+35)/90| = 0.5 before tiltModifier, and it is held back when the long ray
                // hits something unless the pitch passes -60.
                if (inAir) {
                    if (deltaDiff > 0) {
                        tilt = -1f * tiltModifier;
                    }
                    else if (deltaDiff < criticalAirDif && (!_hasHorizontalObstacle || deltaDiff < -60f)) {
                        float divider = Mathf.Abs((deltaDiff-criticalAirDif) / 90f) * 1f;
                        tilt = divider * tiltModifier;
                    }
                } 
                else if (!fWeelGround && deltaDiff < criticalForwardGroundDif) {
                    float divider = Mathf.Abs((deltaDiff-criticalForwardGroundDif) / 90f) * 4f;
                    tilt = divider * tiltModifier;
                } 
                else if (!rWeelGround && deltaDiff > criticalRearGroundDif) {
                    tilt = -1f * tiltModifier;
                }

                bool stucked = Time.time - _stuckTime < 10f;

                var velZZ = bikeBody.velocity.z;
                // A bike nearly stopped along z starts a stuck check, and this test repeats on
                // every pass while the speed stays that low.
                if (started && !finished && System.Math.Abs(velZZ) < 0.05f) {
                    MonoBehaviourUtils.StartCoroutine(this, C_StuckTimer);
                }

                if (!stucked) {
                    tilt += _crazyTilt;
                }

                // Nitro lasts only this pass, and a new wait is drawn at once.
                if (waitNitroTimeLeft < 0 && _nitroLeft > 0) {
                    waitNitroTimeLeft = Random.Range(0f, 5f + 30f * _difficult);
                    _nitroLeft--;
                    nitro = true;
                }

                if (finished) {
                    jump = false;
                    torque = 0f;
                    // Lerp clamps t at 1, so a deltaTime of 0.02 gives t = 1 and tilt lands on
                    // -0.1 in one step.
                    tilt = Mathf.Lerp(tilt, -0.1f, Time.deltaTime * ForceBrake);
                    brake = 1f;
                    nitro = false;
                    _bikeDynamic.ForceBrake(ForceBrake);
                } else if (!started) {
                    // Before the start the bike is held still, with full brakes and no lean.
                    jump = false;
                    torque = 0f;
                    brake = 1f;
                    nitro = false;
                    tilt = 0f;
                }

                _bikeDynamic.UpdateInput(new BikeDynamicInput{
                    torque = torque,
                    brakes = brake,
                    tilt   = tilt,
                    nitro = nitro ? 1f : 0f
                });

                if (started && !finished) {
                    // A chance of about 1 in 2000 per pass while racing.
                    UseRandomSmile(0.0005f);
                }

                yield return new WaitForFixedUpdate();
            }
        }
    }
}
