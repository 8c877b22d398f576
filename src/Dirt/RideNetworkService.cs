/*
 * Carries in-ride networking over two channels: named custom events travel as serialized
 * dictionaries through an INetworkEventMessenger, and byte-coded data goes through an
 * INetworkDataMessenger. Both are dispatched to static receiver maps shared by every instance. An
 * event's name comes from its handler method, so sender and receiver match by naming the same
 * method. JoinRoom connects, waits for the expected users, then syncs a SyncDateTimer to network
 * time, which stamps events through networkTime; in localMode room calls return null and
 * networkTime uses Time.time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class RideNetworkService : MonoBehaviour
	{
		/// <summary>
		/// Sets the defaults: 1.5 s of time-sync attempts and a timer reading
		/// SyncTime.GetLocalTime.
		/// </summary>
		public RideNetworkService()
		{
			this.syncTimeMaxLength = 1.5f;
			this._timer = new SyncDateTimer(new Func<float>(SyncTime.GetLocalTime));
		}

		public double networkTime
		{
			get
			{
				return (!this.localMode) ? this._timer.timer : Time.time;
			}
		}

		public IGameNetwork gameNetwork
		{
			get
			{
				return GameNetworkHelper.gameNetwork;
			}
		}

		public int dataSendRate
		{
			get
			{
				return this._dataMessenger.GetSendRate();
			}
		}

		private void Awake()
		{
			this._eventMessenger = base.GetComponent<INetworkEventMessenger>();
			this._dataMessenger = base.GetComponent<INetworkDataMessenger>();
			// The static copy lets the static GetActionKey see the flag; the last instance to wake
			// sets it for all of them.
			RideNetworkService._useFullEventName = this.useFullEventName;
		}

		private void OnEnable()
		{
			this._eventMessenger.eventReceived += new Action<string>(this.OnEventReceived);
			this._dataMessenger.dataReceived += new Action<byte, object>(this.OnDataReceived);
		}

		private void OnDisable()
		{
			// Removal works with new delegates because delegate equality compares target and
			// method.
			this._eventMessenger.eventReceived -= new Action<string>(this.OnEventReceived);
			this._dataMessenger.dataReceived -= new Action<byte, object>(this.OnDataReceived);
		}

		private static string GetActionKey(Action<NetworkEventData> action)
		{
			MethodInfo method = action.Method;
			// A handler OnHit declared on RideUnit gets the key OnHit, or RideUnit@OnHit with full
			// names, which keeps same-named methods of different classes apart.
			return (!RideNetworkService._useFullEventName) ? method.Name : (method.DeclaringType.Name + "@" + method.Name);
		}

		public static void AddEventReceiver(Action<NetworkEventData> action)
		{
			RideNetworkService._customEvents.AddReceiver(RideNetworkService.GetActionKey(action), action);
		}

		public static void RemoveEventReceiver(Action<NetworkEventData> action)
		{
			RideNetworkService._customEvents.RemoveReceiver(RideNetworkService.GetActionKey(action), action);
		}

		public void SendCustomEvent(Action<NetworkEventData> action, int senderId)
		{
			this.SendCustomEvent(RideNetworkService.GetActionKey(action), senderId, new Hash());
		}

		public void SendCustomEvent(Action<NetworkEventData> action, int senderId, IDictionary<string, object> data)
		{
			this.SendCustomEvent(RideNetworkService.GetActionKey(action), senderId, data);
		}

		private void SendCustomEvent(string eventName, int senderId, IDictionary<string, object> data)
		{
			if (data == null)
			{
				data = new Hash();
			}
			// These fields are written into the caller's own dictionary.
			data.Set("eventName", eventName);
			data.Set("sendedAt", this.networkTime);
			data.Set("senderId", senderId);
			// The event is sent only while in a room but always delivered locally, so the sender's
			// own receivers fire even offline.
			if (this.gameNetwork.IsInRoom())
			{
				this._eventMessenger.SendEvent(data.ToString());
			}
			this.GotCustomEvent(data);
		}

		private void OnEventReceived(string json)
		{
			Hash data = Hash.FromString(json);
			this.GotCustomEvent(data);
		}

		private void GotCustomEvent(IDictionary<string, object> data)
		{
			// Missing fields read as an empty name and zeros; receivedAt uses the local
			// networkTime, so receivedAt minus sendedAt approximates transit time once clocks are
			// synced.
			NetworkEventData arg = new NetworkEventData
			{
				name = data.GetString("eventName", string.Empty),
				sendedAt = data.GetDouble("sendedAt", 0.0),
				senderId = data.GetInt32("senderId", 0),
				data = data,
				receivedAt = this.networkTime
			};
			RideNetworkService._customEvents.Invoke(arg.name, arg);
		}

		public static void AddDataReceiver(byte code, Action<object> action)
		{
			RideNetworkService._dataEvents.AddReceiver((int)code, action);
		}

		public static void RemoveDataReceiver(byte code, Action<object> action)
		{
			RideNetworkService._dataEvents.RemoveReceiver((int)code, action);
		}

		public void SendData(byte code, object data)
		{
			this._dataMessenger.SendData(code, data);
		}

		private void OnDataReceived(byte code, object data)
		{
			RideNetworkService._dataEvents.Invoke((int)code, data);
		}

		public Coroutine DisconnectFromNetwork()
		{
			if (this.localMode)
			{
				return null;
			}
			this.StopCoroutine(new Func<RoomData, IEnumerator>(this.C_JoinNetworkRoom));
			return GameNetworkHelper.instance.CheckDisconnection();
		}

		public Coroutine JoinRoom(RoomData roomData)
		{
			if (this.localMode)
			{
				return null;
			}
			return this.StartCoroutine(new Func<RoomData, IEnumerator>(this.C_JoinNetworkRoom), roomData);
		}

		private IEnumerator C_JoinNetworkRoom(RoomData roomData)
		{
			string userName = GameNetworkHelper.instance.GetUserName();
			int usersCount = roomData.users.Length;
			string roomId = roomData.roomId;
			float waitUsersTime = roomData.waitUsersTime;
			// Clients other than the master wait one second before connecting, giving the master
			// client a head start.
			if (roomData.masterId != userName)
			{
				Debug.Log("Delay for master client");
				yield return new WaitForSeconds(1f);
			}
			Debug.Log("Start connect to room");
			yield return GameNetworkHelper.instance.ConnectToRoom(roomId, usersCount);
			yield return null;
			Debug.Log("Wait for other users");
			// Waits while still in the room, short of users and within waitUsersTime of createdAt:
			// with 4 users, 10 s allowed and a room made 7 s ago, at most 3 s of waiting remain.
			while (this.gameNetwork.IsInRoom() && this.gameNetwork.GetRoomPlayerCount() < usersCount && SyncTime.GetElapsedSeconds(roomData.createdAt) < waitUsersTime)
			{
				yield return 0;
			}
			// Once the wait ends, the master closes the room.
			if (this.gameNetwork.IsInRoom() && this.gameNetwork.IsRoomMaster())
			{
				this.gameNetwork.CloseRoom();
			}
			Debug.LogFormat("Connect to room result: {0}", new object[]
			{
				this.gameNetwork.IsInRoom()
			});
			yield return this.RestartCoroutine(new Func<IEnumerator>(this.C_SyncNetworkTime));
			yield break;
		}

		private IEnumerator C_SyncNetworkTime()
		{
			// Real time since startup bounds the retries, so Time.timeScale does not affect the
			// limit.
			float maxWaitTime = Time.realtimeSinceStartup + this.syncTimeMaxLength;
			bool synced = this.SyncNetworkTime();
			while (this.gameNetwork.IsInRoom() && !synced && Time.realtimeSinceStartup < maxWaitTime)
			{
				synced = this.SyncNetworkTime();
				yield return 0;
			}
			// On failure the timer falls back to the local clock through DateTime.Now, and a
			// disconnection check follows.
			if (!synced)
			{
				Debug.LogWarningFormat("Cant sync time with {0}", new object[]
				{
					this.gameNetwork.networkName
				});
				this._timer.Sync(DateTime.Now);
				yield return GameNetworkHelper.instance.CheckDisconnection();
			}
			yield break;
		}

		private bool SyncNetworkTime()
		{
			uint networkTimeMilliseconds = (uint)this.gameNetwork.GetNetworkTimeMilliseconds();
			if (networkTimeMilliseconds != 0u)
			{
				// Zero means no network time yet; milliseconds become 100 ns ticks, so 5000 ms
				// gives 50,000,000 ticks, five seconds after DateTime.MinValue.
				DateTime networkTime = new DateTime((long)((ulong)networkTimeMilliseconds * 10000UL));
				this._timer.Sync(networkTime);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Static, so receivers stay registered independently of any service instance.
		/// </summary>
		private static readonly EventsMap<string, NetworkEventData> _customEvents = new EventsMap<string, NetworkEventData>();

		private static readonly EventsMap<int, object> _dataEvents = new EventsMap<int, object>();

		private static bool _useFullEventName;

		public float syncTimeMaxLength;

		public bool localMode;

		public bool useFullEventName;

		private INetworkEventMessenger _eventMessenger;

		private INetworkDataMessenger _dataMessenger;

		private readonly SyncDateTimer _timer;
	}
}
