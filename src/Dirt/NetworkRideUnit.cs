/*
 * Keeps one ride unit in step across the network. For the local player, a coroutine writes the
 * bike's rigidbody state into a fixed-size buffer and sends it at the service's send rate. For a
 * remote player, incoming packets with this unit's network id are copied into _lastState, and
 * another coroutine pulls the bike toward a prediction of that state on every physics step. Smile
 * and nitro uses are sent as custom events by the local owner and are replayed only on the
 * matching remote copy. OnRidePlayerChanged picks the coroutine to run, and each coroutine calls
 * it again when its loop ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Vellatix;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class NetworkRideUnit : RideUnit
	{
		/// <summary>
		/// Message code for state packets; OnEnable registers the receiver for it and OnDisable
		/// removes it.
		/// </summary>
		public const byte SyncUnitDataCode = 23;

		public double networkTime
		{
			get { return GameNetworkHelper.gameNetwork.GetNetworkTime(); }
		}

		public float lerpSpeed = 1.0f;

		private RideUnitSmiles _smiles;
		private BikeDynamicNitro _nitro;

		/// <summary>
		/// The write and read states and their buffers are reused for every packet; the buffers are
		/// exactly StateSize bytes.
		/// </summary>
		RidePlayerSyncState _writeState = new RidePlayerSyncState();
		RidePlayerSyncState _readState = new RidePlayerSyncState();
		/// <summary>
		/// Stays null until the first packet for this unit arrives, and is reset to null while the
		/// bike is missing or dead.
		/// </summary>
		RidePlayerSyncState _lastState = null;
		byte[] _writeBuffer = new byte[RidePlayerSyncState.StateSize];
		byte[] _readBuffer = new byte[RidePlayerSyncState.StateSize];

		/// <summary>
		/// When true, remote bikes skip the full-throttle start; RideReset clears it before every
		/// ride.
		/// </summary>
		private bool _stopUseLocalInput = false;

		private RideNetworkService _networkService;
		private int _playerNetworkId;

		/// <summary>
		/// The network id is read once here, and every incoming packet and event is matched against
		/// it.
		/// </summary>
		protected override void Init()
		{
			_smiles = GetComponent<RideUnitSmiles>();

			_networkService = Ride.GetModule<RideNetworkService>();
			_playerNetworkId = RidePlayerUtils.GetPlayerRideId(ridePlayer);

			OnRidePlayerChanged();
		}

		protected override void OnBikeCreated()
		{
			_nitro = bike.GetComponentInChildren<BikeDynamicNitro>();
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			// Every subscription here has a matching removal in OnDisable, so a disabled unit gets
			// no callbacks.
			RideNetworkService.AddDataReceiver(SyncUnitDataCode, OnSyncDataReceived);

			RideNetworkService.AddEventReceiver(OnUseSmileEvent);
			_smiles.smileUsed += OnUseSmile;

			RideNetworkService.AddEventReceiver(OnNitroUsedEvent);
			BikeDynamicNitro.nitroUsed += OnNitroUsed;

			Ride.ridePreStart += RideReset;
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			RideNetworkService.RemoveDataReceiver(SyncUnitDataCode, OnSyncDataReceived);

			RideNetworkService.RemoveEventReceiver(OnUseSmileEvent);
			_smiles.smileUsed -= OnUseSmile;

			RideNetworkService.RemoveEventReceiver(OnNitroUsedEvent);
			BikeDynamicNitro.nitroUsed -= OnNitroUsed;

			Ride.ridePreStart -= RideReset;
		}

		#region Custom Events

		/// <summary>
		/// Only the local player's unit sends, and it tags the event with its network id so every
		/// peer can route it to the same unit.
		/// </summary>
		void SendActionEvent(Action<NetworkEventData> action, Hash data)
		{
			if (ridePlayer != null && ridePlayer.isLocal)
			{
				_networkService.SendCustomEvent(action, _playerNetworkId, data);
			}
		}

		private void ReceiveActionEvent(NetworkEventData eventData, Action<IDictionary<string, object>> action)
		{
			// Accepts an event only if its sender id matches this unit and this copy is not local,
			// so the owner never replays its own effect.
			if (_playerNetworkId == eventData.senderId && ridePlayer != null && !ridePlayer.isLocal)
			{
				action(eventData.data);
			}
		}

		#region Smiles

		private void OnUseSmile(SmileInfo item)
		{
			Hash eventData = new Hash();
			JsonValuesUtils.Set(eventData, "item", item);

			SendActionEvent(OnUseSmileEvent, eventData);
		}

		private void OnUseSmileEvent(NetworkEventData eventData)
		{
			ReceiveActionEvent(eventData,
				data =>
				{
					if (_smiles != null)
					{
						_smiles.UseSmile(data.GetDBItem<SmileInfo>("item"));
					}
				});
		}

		#endregion

		#region Nitro

		/// <summary>
		/// nitroUsed is static and fires for every bike, so the reference check keeps only this
		/// unit's bike.
		/// </summary>
		private void OnNitroUsed(BikeDynamicNitro nitro)
		{
			if (nitro == _nitro)
			{
				Hash eventData = new Hash();

				SendActionEvent(OnNitroUsedEvent, eventData);
			}
		}

		private void OnNitroUsedEvent(NetworkEventData eventData)
		{
			ReceiveActionEvent(eventData,
				data =>
				{
					if (_nitro != null)
					{
						// The effect runs until the current real time plus effectLength.
						_nitro.ShowNitroEffect(Time.realtimeSinceStartup + _nitro.effectLength);
					}
				});
		}

		#endregion

		#endregion

		#region Synchronization

		/// <summary>
		/// Sends at intervals of 1 / dataSendRate; for example, a rate of 10 gives 0.1 s between
		/// packets.
		/// </summary>
		private IEnumerator C_SyncLocalPlayer()
		{
			float delay = 1.0f / _networkService.dataSendRate;
			double lastSendTime = networkTime;

			var ride = Ride.instance;
			var state = _writeState;

			while (ridePlayer.isLocal)
			{
				while (bike == null || ridePlayer.stateData.dead)
				{
					// While there is no bike or the player is dead, lastSendTime is kept current
					// so the timing restarts fresh afterwards.
					lastSendTime = networkTime;
					yield return null;
				}

				var body = bike.GetComponent<Rigidbody>();

				float dt = (float)(networkTime - lastSendTime);
				lastSendTime = networkTime;

				state.id = _playerNetworkId;
				state.time = lastSendTime;
				state.FromRigidbody(body);

				// The stream writes into the fixed buffer, and the whole buffer is sent whatever
				// the state writes.
				using (MemoryStream ms = new MemoryStream(_writeBuffer))
				using (BinaryWriter bw = new BinaryWriter(ms))
				{
					state.Write(bw);
				}
				SendStateData(_writeBuffer);

				// Waiting is frame by frame, so the real interval is rounded up to the next frame
				// after nextUpdate.
				double nextUpdate = lastSendTime + delay;
				while (networkTime < nextUpdate)
					yield return null;
			}

			// The loop ends once the player is no longer local, and the matching coroutine is
			// started in its place.
			OnRidePlayerChanged();
		}

		private void SendStateData(object data)
		{
			// When not in a room, the packet is simply dropped.
			if (GameNetworkHelper.gameNetwork.IsInRoom())
			{
				_networkService.SendData(SyncUnitDataCode, data);
			}
		}

		/// <summary>
		/// Every unit receives every packet on this code; each one parses it and keeps it only if
		/// the id is its own.
		/// </summary>
		private void OnSyncDataReceived(object content)
		{
			using (MemoryStream ms = new MemoryStream((byte[])content, false))
			using (BinaryReader br = new BinaryReader(ms))
			{
				_readState.Read(br);
			}

			if (_readState.id != _playerNetworkId)
				return;

			if (_lastState == null)
				_lastState = new RidePlayerSyncState();

			// The state is copied because _readState is overwritten by the next packet.
			_lastState.Copy(_readState);
		}

		private IEnumerator C_SyncOtherPlayer()
		{
			var ride = Ride.instance;
			var syncData = new RidePlayerSyncData()
			{
				rideUnit = this,
				lerpSpeed = this.lerpSpeed,
				sceneBounds = ride.GetSceneBounds()
			};

			while (!ridePlayer.isLocal && !syncData.corrupted)
			{
				while (bike == null || _lastState == null || ridePlayer.stateData.dead)
				{
					// Clearing the state here means a stale state from before a death or a bike
					// rebuild is never applied.
					_lastState = null;
					yield return null;
				}

				// During the first 1.5 s of ride time, the remote bike is driven at full throttle
				// locally instead of following network states.
				bool useLocalInput = !_stopUseLocalInput && ride.isRideStarted && ride.rideTime >= 0.0f && ride.rideTime < 1.5f;

				syncData.currentState = _lastState;
				syncData.currentTime = networkTime;

				if (useLocalInput)
				{
					UseLocalInput(this);
				}
				else
				{
					SyncUnit(syncData);
				}

				// Runs once per physics step.
				yield return new WaitForFixedUpdate();
			}

			// On corruption, the player is crashed if still alive, its pointId is capped at the
			// local player's, and the service disconnects.
			if (syncData.corrupted && ride != null)
			{
				Debug.LogWarning("Force crash player and disconnect");

				if (!ridePlayer.stateData.dead)
				{
					ride.CrashPlayer(ridePlayer, ride.timer);
				}

				ridePlayer.stateData.pointId = Mathf.Min(ridePlayer.stateData.pointId, ride.localPlayer.stateData.pointId);
				RideNetworkService networkService = Ride.GetModule<RideNetworkService>();
				yield return networkService.DisconnectFromNetwork();
			}

			OnRidePlayerChanged();
		}

		/// <summary>
		/// Feeds the bike full torque (1.0) and no other input.
		/// </summary>
		public static void UseLocalInput(RideUnit unit)
		{
			var bike = unit.bike;
			var bikeDynamic = bike.GetComponent<IBikeDynamic>();

			IBikeDynamic dynamic = bikeDynamic;
			dynamic.UpdateInput(new BikeDynamicInput() { torque = 1.0f });
		}

		/// <summary>
		/// Moves the remote bike a fraction of the way toward a prediction made from the latest
		/// state. The step factor is fixedDeltaTime × lerpSpeed, so 0.02 × 1 moves it 2% per step.
		/// The state's age extrapolates the position by velocity × age; for example, a velocity of
		/// (0,0,10) and an age of 0.1 s add 1 unit along z.
		/// </summary>
		public static void SyncUnit(RidePlayerSyncData syncData)
		{
			var speed = syncData.lerpSpeed;

			var sceneBounds = syncData.sceneBounds;

			var bike = syncData.rideUnit.bike;

			var body = bike.GetComponent<Rigidbody>();
			var bikeTransform = bike.transform;

			var deltaTime = Time.fixedDeltaTime * speed;

			var currentState = syncData.currentState;
			var deltaStateTime = (float)(syncData.currentTime - currentState.time);

			var prevState = syncData.prevState;

			bool newState = (object)currentState != (object)prevState;
			syncData.prevState = currentState;

			var curPos = body.position;
			var curRot = body.rotation;

			// While wasSynced is false, the fallback pose is seeded from the body's current pose.
			if (!syncData.wasSynced)
			{
				syncData.prevPosition = curPos;
				syncData.prevRotation = curRot;
			}

			bool forceToPositionChange = false;
			bool incorrectData = false;

			var predictedPosition = GetPredictedPosition(curPos, currentState.position, deltaStateTime) + currentState.velocity * deltaStateTime;
			var predictedRotation = GetPredictedRotation(curRot, currentState.rotation, deltaStateTime);

			var lerpToPosition = Vector3.Lerp(curPos, predictedPosition, deltaTime);
			var lerpToRotation = Quaternion.Slerp(curRot, predictedRotation, deltaTime);

			// Сохраняет текущую проекцию байка на трассу
			var trackProjection = bikeTransform.position;
			// X comes from the current transform, so syncing never moves the bike off its track
			// line.
			lerpToPosition.x = trackProjection.x;

			// The point is bad if either position is outside the scene bounds or either rotation
			// has a NaN, infinite or out-of-range component.
			bool pointCorrupted = !sceneBounds.Contains(curPos) || !sceneBounds.Contains(lerpToPosition) || !QuaternionCorrect(curRot) || !QuaternionCorrect(lerpToRotation);

			if (pointCorrupted)
			{
				Debug.LogWarning("Bike point corrupted");
				incorrectData = true;
			}

			if (incorrectData)
			{
				// Falls back to the last pose, clamped into bounds, and sets corrupted, which ends
				// the remote sync loop.
				lerpToPosition = sceneBounds.ClosestPoint(syncData.prevPosition);
				lerpToRotation = syncData.prevRotation;

				forceToPositionChange = true;
				syncData.corrupted = true;
			}

			// The same offset is applied to every rigidbody under the bike, the main body
			// included, so all parts move together.
			var deltaPosition = lerpToPosition - curPos;
			var childBody = bike.GetComponentsInChildren<Rigidbody>();
			foreach (var rb in childBody)
			{
				// Обнуление физических параметров при сбросе позиции
				if (forceToPositionChange)
				{
					rb.velocity = Vector3.zero;
					rb.angularVelocity = Vector3.zero;
				}

				rb.MovePosition(rb.position + deltaPosition);
			}

			body.MoveRotation(lerpToRotation);

			// Copying velocities lets physics carry the bike between packets; this is skipped on a
			// forced reset or when the body is kinematic.
			if (!forceToPositionChange && !body.isKinematic)
			{
				body.velocity = currentState.velocity;
				body.angularVelocity = currentState.angularVelocity;
			}

			syncData.prevPosition = lerpToPosition;
			syncData.prevRotation = lerpToRotation;
		}

		private static bool VectorCorrect(Vector3 v)
		{
			return FloatCorrect(v.x) && FloatCorrect(v.y) && FloatCorrect(v.z);
		}

		private static bool FloatCorrect(float v)
		{
			return !float.IsNaN(v) && !float.IsInfinity(v);
		}

		private static bool QuaternionCorrect(Quaternion q)
		{
			return QuaternionElementCorrect(q.x) && QuaternionElementCorrect(q.y) && QuaternionElementCorrect(q.z) && QuaternionElementCorrect(q.w);
		}

		private static bool QuaternionElementCorrect(float v)
		{
			// Components of a unit quaternion lie in [-1, 1], so ±2 leaves a margin.
			return FloatCorrect(v) && v >= -2.0f && v <= 2.0f;
		}

		/// <summary>
		/// Starts at the received point. If the gap is over 2 units it stays there; if the gap is
		/// over fixedDeltaTime it moves past by deltaP × fixedDeltaTime. For example, a gap of 1
		/// with a step of 0.02 gives received + 0.02 × deltaP.
		/// </summary>
		static public Vector3 GetPredictedPosition(Vector3 current, Vector3 received, float t)
		{
			Vector3 target = received;
			float dist = Vector3.Distance(current, received);
			Vector3 deltaP = received - current;
			float dp = deltaP.magnitude;

			if (dp > 2)
				target = received;
			else if (dp > Time.fixedDeltaTime)
				target = target + deltaP * Time.fixedDeltaTime;

			return target;
		}

		/// <summary>
		/// Returns the first argument when elapsed time is over 0.25 s. Otherwise it takes the
		/// rotation from the second argument to the first, scales its angle by elapsed time, and
		/// applies it to the second; for example, 90° over 0.1 s gives 9°. SyncUnit passes the
		/// body's rotation first and the network rotation second.
		/// </summary>
		static public Quaternion GetPredictedRotation(Quaternion received, Quaternion old, float elapcedTime)
		{
			if (elapcedTime > 0.25f)
			{
				return received;
			}

			Quaternion curRot = received;
			Quaternion prevRot = old;

			Quaternion deltaR = curRot * Quaternion.Inverse(prevRot);

			float angularMagnitude = 0.0f;
			Vector3 axis = Vector3.zero;

			deltaR.ToAngleAxis(out angularMagnitude, out axis);
			// ToAngleAxis yields 0–360°, so angles over 180 become negative to turn the shorter
			// way.
			if (angularMagnitude > 180)
			{
				angularMagnitude -= 360;
			}
			angularMagnitude = (angularMagnitude * elapcedTime) % 360;

			Quaternion eR = Quaternion.AngleAxis(angularMagnitude, axis) * prevRot;

			return eR;
		}

		#endregion

		private void RideReset()
		{
			_stopUseLocalInput = false;
		}

		/// <summary>
		/// Stops the coroutine that does not fit the player's current role and restarts the one
		/// that does.
		/// </summary>
		protected void OnRidePlayerChanged()
		{
			if (ridePlayer.isLocal)
			{
				this.StopCoroutine(C_SyncOtherPlayer);
				this.RestartCoroutine(C_SyncLocalPlayer);
			}
			else
			{
				this.StopCoroutine(C_SyncLocalPlayer);
				this.RestartCoroutine(C_SyncOtherPlayer);
			}
		}
	}
}
