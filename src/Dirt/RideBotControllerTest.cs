/*
 * Drives a bot's bike from simulated input. Ride events start, stop and restart three coroutines
 * per life. C_UpdateInput produces throttle, brake, tilt and nitro on every fixed step.
 * C_DetectHillStuck watches progress on slopes and raises _forceRideBack or _needNitro. C_CrazyBot
 * injects random left or right impulses. These coroutines share state through the fields: the
 * floor normal, the obstacle flags and the crazy flags. The difficulty value from RideBots,
 * together with the death count, scales the random timings and angle thresholds.
 */
using System.Collections;
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt {

public class RideBotControllerTest : MonoBehaviour, IRideBotController {

	///---


	public bool bikeExist { get { return _bikeDynamic != null; } }

	///---

	public const float ForceBrake = 50f;

	private Ride _ride;
	private RideUnit _unit;
	private IRidePlayer _player;
	private RideBots _rideBots;
	/// <summary>
	/// Set through SetDifficult, which RideBots calls after mapping it through its curve. Higher
	/// values shorten the crazy-bot delays and raise the nitro waits.
	/// </summary>
	private float _difficult; // [0 slow; 1 fast]

	private RideUnitSmiles _unitSmiles;
	private SmileInfo[] _smiles;

	private Vector3 _floorUp = Vector3.up;

	private bool _crazyLeft;
	private bool _crazyRight;
	/// <summary>
	/// Random nitro charges left for this ride. They are refilled only by ClearState at ride start.
	/// </summary>
	private int _nitroLeft;
	private int _deadsCounter;
	private float _stuckTime;

	private IBikeDynamic _bikeDynamic;

	private bool _hasForwardObstacle;
	private bool _hasHorizontalObstacle;
	/// <summary>
	/// Raised by C_DetectHillStuck when the bike stalls on a slope. While it is set, C_UpdateInput
	/// reverses to back off the hill.
	/// </summary>
	private bool _forceRideBack;
	private bool _needNitro;
	private float _hillAngle;
	private float _hillAvgSpeed;
	/// <summary>
	/// Brake and throttle choices latched by the "moody brain" step and replayed until brainDelay
	/// expires.
	/// </summary>
	private bool _left;
	private bool _right;
	private float _bikeFloorAngle;

	///---

	void Awake () {

		_ride = Ride.instance;
		_unit = GetComponent<RideUnit>();
		_player = _unit.ridePlayer;
		_unitSmiles = GetComponent<RideUnitSmiles>();
		_smiles = _player.playerData.smilesPackInfo.smiles;
	}

	void Start () {
		_rideBots = _ride.GetComponentInChildren<RideBots>();

		// Handles a bot whose bike already exists before the respawn event was subscribed.
		if (!_player.stateData.dead && _unit.bike != null) {
			OnPlayerCreated(_player);
		}
	}

	public void SetDifficult (float difficult) {
		_difficult = difficult;
	}

	void OnEnable () {
		Ride.playerRespawn += OnPlayerCreated;
		Ride.playerDie += OnPlayerDie;
		Scenes.SceneHide += OnSceneHide;
		Ride.rideStart += OnRideStart;
		Ride.playerFinished += OnPlayerFinished;
	}

	void OnDisable () {
		Ride.playerRespawn -= OnPlayerCreated;
		Ride.playerDie -= OnPlayerDie;
		Scenes.SceneHide -= OnSceneHide;
		Ride.rideStart -= OnRideStart;
		Ride.playerFinished -= OnPlayerFinished;
	}

	void OnRideStart () {
		ClearState();
		UseRandomSmile(0.25f);
	}

	void ClearState () {
		// Easier bots get 1 to 3 charges. Bots at 0.5 or above get 0 to 2, because the integer
		// Random.Range excludes its upper bound.
		_nitroLeft = _difficult < 0.5f ? Random.Range(1, 4) : Random.Range(0, 3);
		_deadsCounter = 0;
	}

	void OnPlayerCreated (IRidePlayer player) {
		if (_player != player) {
			return;
		}

		BikeConstructor bikeConstructor = _unit.bike;
		_bikeDynamic = bikeConstructor.GetComponent<IBikeDynamic>();
		if (_bikeDynamic == null) {
			Debug.LogWarning("Bike exist but doesnt have dynamic component");
			return;
		}

		// The coroutines are restarted rather than started, so a respawn does not run duplicate
		// loops alongside ones from the previous life.
		MonoBehaviourUtils.RestartCoroutine(this, C_UpdateInput);
		MonoBehaviourUtils.RestartCoroutine(this, C_DetectHillStuck);
		MonoBehaviourUtils.RestartCoroutine(this, C_CrazyBot);
	}

	void OnPlayerFinished (IRidePlayer player) {
		if (_player != player) {
			return;
		}

		UseRandomSmile(0.5f);
	}

	void OnSceneHide () {
		StopAllCoroutines();
	}

	void OnPlayerDie (IRidePlayer player) {
		if (_player != player) {
			return;
		}

		_deadsCounter++;
		StopAllCoroutines();
		// The chance of an emote grows with deaths and caps at 0.25 from the tenth death. For
		// example, 4 deaths gives 0.4 × 0.25 = 0.1.
		UseRandomSmile(Mathf.InverseLerp(0f, 10f, _deadsCounter) * 0.25f);
	}

	void UseRandomSmile (float probability) {
		if (Random.value < probability) {
			// Emotes fire only below the unit's usage cap and only for bot players.
			if (_unitSmiles.currenUsages < _unitSmiles.maxUsages) {
				if (RidePlayerUtils.IsBot(_player)) {
					_unitSmiles.UseSmile(_smiles.RandomItem());
				}
			}
		}
	}

	/// <summary>
	/// Samples Z progress for 3 seconds. If net progress is under 1 unit and the total distance
	/// travelled is also under 1, the bike counts as frozen and the player is killed. If the bike
	/// moved back and forth instead, only _stuckTime is recorded.
	/// </summary>
	IEnumerator C_StuckTimer () {

		Transform bikeTransform = _bikeDynamic.transform;

		float startDistance = bikeTransform.position.z;
		float prevDistance = startDistance;
		float currentDistance = startDistance;
		float sumDistance = 0f;
		float endTime = Time.time + 3f;

		while (bikeExist && Time.time < endTime) {
			currentDistance = bikeTransform.position.z;
			sumDistance += Mathf.Abs(currentDistance - prevDistance);
			prevDistance = currentDistance;
			yield return null;
		}

		float deltaDistance = currentDistance - startDistance;

		if (bikeExist && deltaDistance < 1f) {
			if (sumDistance < 1f) {
				_ride.PlayerDie(_player);
			} else {
				_stuckTime = Time.time;
			}
		}
	}

	IEnumerator C_CrazyBot () {
		_crazyLeft = false;
		_crazyRight = false;
		if (_difficult <= 0.1f) {
			yield break;
		}

		// Maps difficulty 0→1 onto the factor 1→0.1, so difficulty 0.5 gives 0.55. Harder bots act
		// sooner and for longer.
		float difficultFactor = Mathf.Lerp(1f, 0.1f, _difficult);

		// The delay is multiplied by _deadsCounter, so before the first death crazy actions can
		// begin immediately.
		float spawnDelay = Random.Range(10f, 20f) * _deadsCounter * Mathf.Max(0.5f, difficultFactor);
		yield return new WaitForSeconds(spawnDelay);

		while (true) {
			_crazyLeft = false;
			_crazyRight = false;
			float difficultRandom = Random.Range(-_difficult, _difficult);

			float nextActionDelay = Random.Range(5f, 10f) * Mathf.Max(0.25f, difficultFactor);
			yield return new WaitForSeconds(nextActionDelay);

			if (difficultRandom < 0f) {
				_crazyLeft = true;
			} else {
				_crazyRight = true;
			}

			// The action length shrinks toward zero at low difficulty. At difficulty 1 it is
			// 0.45–0.9 seconds.
			float actionLength = Random.Range(0.5f, 1f) * (1f - difficultFactor);
			yield return new WaitForSeconds(actionLength);
		}
	}

	IEnumerator C_DetectHillStuck () {
		Transform bikeTransform = _bikeDynamic.transform;
		Rigidbody bikeRigidbody = bikeTransform.GetComponent<Rigidbody>();

		float rideStartPosition = Ride.instance.startWorldPoint.z;
		float startPosition = 0f;
		float startTime = 0f;
		float hillMinAngle = 40f;

		_forceRideBack = false;

		while (bikeExist) {
			bool started = _ride.isRideStarted && _ride.timeBeforeStart <= 0f;
			bool finished = _player.stateData.finished;

			// Slope of the sampled floor normal around the X axis. C_UpdateInput refreshes
			// _floorUp.
			float currentHillAngle = MathUtils.GetAngleBetween(_floorUp, Vector3.up, Vector3.right);
			_hillAngle = currentHillAngle;

			float currentPosition = bikeTransform.position.z;
			float currentTime = Time.time;

			// difference
			float deltaTime = currentTime - startTime;
			float deltaPosition = currentPosition - startPosition;

			// The slope counts as regular when it is gentle, not in reverse mode, more than 5
			// units past the start, and the bike is moving above 0.5 units/s along Z. Regular
			// frames reset the measuring window.
			bool regualarState =
				_hillAngle < hillMinAngle &&
				!_forceRideBack &&
				(currentPosition - rideStartPosition) > 5f &&
				Mathf.Abs(bikeRigidbody.velocity.z) > 0.5f;

			// simple
			if (!started || finished) {
				// Before the countdown ends or after finishing, measurement is suppressed.
				regualarState = true;
			}
			_hillAvgSpeed = 0f;
			if (regualarState) {
				startPosition = currentPosition;
				startTime = currentTime;
				_needNitro = false;
			} else if (deltaTime > 1f) {
				float currentPositionSpeed = deltaPosition / deltaTime;
				_hillAvgSpeed = currentPositionSpeed;

				// Stuck means averaging under 1 unit/s for over 3 seconds, or under 2 units/s
				// while a wall is ahead. Otherwise a slow climb only asks for nitro. The window is
				// reset only when reverse mode begins, so the backward distance is measured from
				// there.
				if ((deltaTime > 3f && currentPositionSpeed < 1f) || (currentPositionSpeed < 2f && _hasHorizontalObstacle)) {
					if (!_forceRideBack) {
						startPosition = currentPosition;
						startTime = currentTime;
					}
					_forceRideBack = true;
				} else {
					_needNitro = true;
				}
			}

			// Reverse mode ends once the bike has rolled back more than 2 units from where it
			// began.
			if (_forceRideBack && _hillAngle >= 0f) {
				if (deltaPosition < -2f) {
					_forceRideBack = false;
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Probes 5 units straight down against the track layers only.
	/// </summary>
	bool RaycastWheel (Vector3 wheelPosition, out RaycastHit hit) {
		const float distance = 5f;
		int layerMask = _rideBots.trackLayerMask.value;

		return Physics.Raycast(wheelPosition, Vector3.down, out hit, distance, layerMask);
	}

	/// <summary>
	/// Gives a single wheel's hit normal when only that wheel is over track, and world up when
	/// neither is.
	/// </summary>
	Vector3 GetFloorNormal () {
		IBikeWheel frontWheel = _bikeDynamic.frontWheel;
		IBikeWheel rearWheel = _bikeDynamic.rearWheel;
		Transform bikeTransform = _bikeDynamic.transform;
		Vector3 frontOffset = new Vector3(0f, 0f, 0.8f);

		RaycastHit frontHit, rearHit;
		bool frontGround = RaycastWheel(frontWheel.transform.position, out frontHit);
		bool rearGround = RaycastWheel(rearWheel.transform.position, out rearHit);

		if (!frontGround && !rearGround) {
			return Vector3.up;
		} else if (!frontGround) {
			if (rearGround) {
				return rearHit.normal;
			}
		} else if (!rearGround) {
			return frontHit.normal;
		}

		Vector3 a = (frontHit.point - rearHit.point).normalized;
		// Rotating the rear-to-front chord by -90 degrees about X turns a level chord (0,0,1) into
		// (0,1,0). This yields a perpendicular to the slope, weighted by 2 against the two hit
		// normals.
		Vector3 from = Quaternion.Euler(-90f, 0f, 0f) * a * 2f;
		Vector3 normal = (from + rearHit.normal + frontHit.normal).normalized;

		return normal;
	}

	IEnumerator C_UpdateInput () {
		// Waits one frame so the bike built at respawn is in place before its transform and body
		// are read.
		yield return new WaitForEndOfFrame();

		Transform bikeTransform = _bikeDynamic.transform;
		Rigidbody bikeBody = bikeTransform.GetComponent<Rigidbody>();

		float torque = 0f;

		// The first nitro may wait up to 12 seconds at difficulty 1.
		float waitNitroTimeLeft = Random.Range(0f, 2f + 10f * _difficult);

		// unity physics fixedframe offset
		int startPhysicsFrame = Random.Range(0, 4);
		int checkPhysicsDelay = 4;

		_hasForwardObstacle = false;
		_hasHorizontalObstacle = false;
		_floorUp = Vector3.up;

		int framesToUpdate = startPhysicsFrame;
		float brainDelay = 0f;
		float difficultUpdateDelay = 0f;
		float maxFloorAngleDifficultFactor = 0f;
		float maxAngleDifficultFactor = 0f;

		while (bikeExist) {
			float deltaTime = Time.fixedDeltaTime;

			bool started = _ride.isRideStarted && _ride.timeBeforeStart <= 0f;
			bool finished = _player.stateData.finished;
			bool active = started && !finished;
			bool nitro = false;
			float tilt = 0f;
			float brake = 0f;

			if (started) {
				waitNitroTimeLeft -= Time.deltaTime;
				torque = 1f;
			}

			IBikeWheel frontWheel = _bikeDynamic.frontWheel;
			IBikeWheel rearWheel = _bikeDynamic.rearWheel;
			bool frontWeelGround = frontWheel.isGrounded;
			bool rearWeelGround = rearWheel.isGrounded;

			Vector3 bikeUp = bikeTransform.up;

			bool needTiltFront = false;
			bool needTiltBack = false;
			bool needTorqueBack = false;

			if (active) {

				// Raycasts and the floor sample run once every 4 fixed steps while racing. In
				// between, the cached values are reused.
				if (--framesToUpdate <= 0) {
					// simple frame offset
					framesToUpdate = checkPhysicsDelay;
					_hasForwardObstacle = Physics.Raycast(frontWheel.transform.position, bikeTransform.forward, 3f);
					_hasHorizontalObstacle = Physics.Raycast(rearWheel.transform.position, Vector3.forward, 6f);

					_floorUp = GetFloorNormal();
				}
			}


			// Deaths beyond 4 soften the difficulty. For example, 0.8 with 8 deaths gives 0.8 / 2
			// = 0.4.
			float difficultFactor = _difficult / Mathf.Max(1f, _deadsCounter * 0.25f);

			// physics
			bool inAir = !frontWeelGround && !rearWeelGround;

			float maxFloorAngle = 15f;
			float maxAngle = 25f;
			if (difficultUpdateDelay > 0f) {
				difficultUpdateDelay -= deltaTime;
			} else {
				// These random threshold offsets are re-rolled every 5–10 seconds rather than
				// every step, so a bot keeps a consistent lean.
				maxFloorAngleDifficultFactor = difficultFactor * Random.Range(-_difficult * 5f, _difficult * 10f);
				maxAngleDifficultFactor = difficultFactor * Random.Range(-_difficult * 5f, _deadsCounter * 10f);
				difficultUpdateDelay = Random.Range(5f, 10f);
			}

			float floorAngle = MathUtils.GetAngleBetween(bikeUp, _floorUp, Vector3.right);
			float angle = MathUtils.GetAngleBetween(bikeUp, Vector3.up, Vector3.right);
			_bikeFloorAngle = floorAngle;

			if (inAir) {
				maxFloorAngle = 20f;
			}
			if (_hasHorizontalObstacle) {
				maxFloorAngle = 25f;
				maxAngle = 80f;
			}

			maxFloorAngle += maxFloorAngleDifficultFactor;
			maxAngle += maxAngleDifficultFactor;

			// Leaning back past the floor limit calls for a front tilt-back correction. Leaning
			// forward past the floor limit, or past the world limit, calls for lifting the front.
			if (floorAngle < -maxFloorAngle) {
				needTiltBack = true;
			}

			if (floorAngle > maxFloorAngle || angle > maxAngle) {
				needTiltFront = true;
			}

			if (_forceRideBack && !needTiltFront) {
				needTorqueBack = true;
			}

			// Tilt-back takes priority and cancels both of the other corrections.
			if (needTiltBack) {
				// if more need tiltback
				needTiltFront = false;
				needTorqueBack = false;
			}

			// Crazy impulses are ignored while backing off a hill, so reverse mode is never
			// interrupted.
			if (!_forceRideBack) {
				if (_crazyRight) {
					needTorqueBack = false;
					needTiltFront = false;
				}

				if (_crazyLeft) {
					needTorqueBack = true;
					needTiltFront = false;
				}
			}

			if (needTorqueBack) {
				brake = 1f;
				torque = 0f;
			} else if (needTiltFront) {
				// lift front wheel
				brake = 1f;
				torque = 1f;
			} else {
				brake = 0f;
				torque = 1f;
			}

			// moody brain

			if (brainDelay > 0f) {
				brainDelay -= deltaTime;
				brake = _left == false ? 0f : 1f;
				torque = _right == false ? 0f : 1f;
			} else {
				brainDelay = difficultFactor * Random.Range(0.25f * _difficult, 0.5f * _difficult);
				_left = brake != 0f;
				_right = torque != 0f;
			}

			bool grounded = frontWheel.isGrounded && rearWheel.isGrounded;

			tilt = 0f;
			// In the air, braking pitches one way (+1) and throttle the other (−1). On the ground
			// tilt stays 0.
			if (brake > 0f && !grounded) {
				tilt++;
			} else if (torque > 0f && !grounded) {
				tilt--;
			}

			// Brake with no throttle means back off, so it is converted into a half-strength
			// reverse.
			if (brake > 0f && torque <= 0f) {
				// switch brake to reverse throttle
				brake = 0f;
				torque = -0.5f;
			}

			// nitro 
			if (torque >= 0f) {

				if (_needNitro) {
					nitro = true;
				} else if (waitNitroTimeLeft < 0f && _nitroLeft > 0) {
					_nitroLeft--;
					waitNitroTimeLeft = Random.Range(0f, 5f + 30 * _difficult);
					nitro = true;
				}
			}

			if (!_rideBots.nitroEnabled) {
				nitro = false;
			}

			// After finishing, the bike is held with full brakes. Before the start, all input is
			// zeroed.
			if (finished) {
				torque = 0f;
				tilt = Mathf.Lerp(tilt, -0.1f, Time.deltaTime * ForceBrake);
				brake = 1f;
				nitro = false;
				_bikeDynamic.ForceBrake(ForceBrake);
			} else if (!started) {
				torque = 0f;
				brake = 1f;
				nitro = false;
				tilt = 0f;
			}

			_bikeDynamic.UpdateInput(new BikeDynamicInput {
				torque = torque,
				brakes = brake,
				tilt = tilt,
				nitro = nitro ? 1f : 0f
			});

			if (started && !finished) {
				UseRandomSmile(0.0005f);
			}

			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Explicit implementation, so RideBots can toggle the component through the interface.
	/// </summary>
	bool IRideBotController.enabled {
		get { return base.enabled; }
		set { base.enabled = value; }
	}
}}
