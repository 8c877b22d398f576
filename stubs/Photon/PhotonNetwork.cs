// Stand-in for Photon PUN classic (PhotonNetwork, NetworkingPeer, Region, RaiseEventOptions, ConnectionState,
// CloudRegionCode, PhotonHandler, ServerSettings), in the manner of PUN's offline mode with ONE local player:
// connecting succeeds at once (region list from a fixed ping table, best region kept in PlayerPrefs), a joined or
// created room has the local player as its master, RPCs reach [PunRPC] methods locally when the local player is a
// target, raised events reach OnEventCall when the local player is a receiver (the default receivers are the
// others, so none), and the callbacks are sent by name to SendMonoMessageTargets (or to every MonoBehaviour's
// GameObject) as PUN does. The server time is the loop's real time since startup.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum ConnectionState
{
	Disconnected,
	Connecting,
	Connected,
	Disconnecting
}

public enum CloudRegionCode
{
	eu = 0,
	us = 1,
	asia = 2,
	jp = 3,
	none = 4,
	au = 5,
	usw = 6,
	sa = 7,
	cae = 8,
	kr = 9,
	@in = 10,
	ru = 11,
	rue = 12
}

public class RaiseEventOptions
{
	public static readonly RaiseEventOptions Default = new RaiseEventOptions();
}

public class Region
{
	public CloudRegionCode Code;

	public int Ping;
}

public class ServerSettings
{
	public ExitGames.Client.Photon.ConnectionProtocol Protocol;
}

public static class PhotonHandler
{
	const string BestRegionPrefsKey = "PUNCloudBestRegion";

	public static CloudRegionCode BestRegionCodeInPreferences
	{
		get
		{
			var code = PlayerPrefs.GetString(BestRegionPrefsKey, string.Empty);
			return Enum.TryParse(code, out CloudRegionCode result) ? result : CloudRegionCode.none;
		}
		set
		{
			if (value == CloudRegionCode.none)
				PlayerPrefs.DeleteKey(BestRegionPrefsKey);
			else
				PlayerPrefs.SetString(BestRegionPrefsKey, value.ToString());
		}
	}
}

public class NetworkingPeer
{
	// The stand-in's fixed round trip times (ms) per region; the lowest one is the best region.
	static readonly Region[] PingTable =
	{
		new Region { Code = CloudRegionCode.eu, Ping = 40 }, new Region { Code = CloudRegionCode.ru, Ping = 60 },
		new Region { Code = CloudRegionCode.rue, Ping = 80 }, new Region { Code = CloudRegionCode.us, Ping = 110 },
		new Region { Code = CloudRegionCode.cae, Ping = 120 }, new Region { Code = CloudRegionCode.usw, Ping = 150 },
		new Region { Code = CloudRegionCode.@in, Ping = 170 }, new Region { Code = CloudRegionCode.asia, Ping = 190 },
		new Region { Code = CloudRegionCode.sa, Ping = 210 }, new Region { Code = CloudRegionCode.jp, Ping = 230 },
		new Region { Code = CloudRegionCode.kr, Ping = 240 }, new Region { Code = CloudRegionCode.au, Ping = 290 }
	};

	public List<Region> AvailableRegions { get; private set; }

	/// <summary>
	/// This stub derives the server time from the local clock (realtimeSinceStartup in
	/// milliseconds, or 0 when not connected), where PUN uses a time kept in sync with the server.
	/// </summary>
	public int ServerTimeInMilliSeconds
	{
		get { return PhotonNetwork.connected ? (int)(Time.realtimeSinceStartup * 1000.0) : 0; }
	}

	/// <summary>
	/// PUN pings each region's server, but this stub copies its fixed table and returns the lowest
	/// entry, which is eu at 40.
	/// </summary>
	internal CloudRegionCode PingRegions()
	{
		AvailableRegions = PingTable.Select(r => new Region { Code = r.Code, Ping = r.Ping }).ToList();
		return AvailableRegions.OrderBy(r => r.Ping).First().Code;
	}

	/// <summary>
	/// This stub sends nothing. With no other players, no one ever receives the event, whereas PUN
	/// sends it through the server to the room.
	/// </summary>
	public bool OpRaiseEvent(byte eventCode, object customEventContent, bool sendReliable, RaiseEventOptions raiseEventOptions)
	{
		if (!PhotonNetwork.inRoom)
		{
			Debug.LogWarning("RaiseEvent() failed. Your event is not being sent! Check if your are in a Room.");
			return false;
		}
		// The receivers are the other players in the room (RaiseEventOptions' default); the local player has none.
		return true;
	}
}

public static class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);

	public static EventCallback OnEventCall;

	public static HashSet<GameObject> SendMonoMessageTargets;

	public static bool autoJoinLobby = true;

	public static int sendRate = 20;

	public static int sendRateOnSerialize = 10;

	public static readonly ServerSettings PhotonServerSettings = new ServerSettings();

	public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

	public static readonly PhotonPlayer player = new PhotonPlayer(true, 1, string.Empty);

	public static ConnectionState connectionState { get; private set; }

	public static Room room { get; private set; }

	public static string playerName
	{
		get { return player.NickName; }
		set { player.NickName = value; }
	}

	public static bool connected
	{
		get { return connectionState == ConnectionState.Connected; }
	}

	public static bool connectedAndReady
	{
		get { return connected; }
	}

	public static bool inRoom
	{
		get { return room != null; }
	}

	public static PhotonPlayer masterClient
	{
		get { return inRoom ? player : null; }
	}

	public static bool isMasterClient
	{
		get { return masterClient == player; }
	}

	public static PhotonPlayer[] playerList
	{
		get { return inRoom ? new[] { player } : new PhotonPlayer[0]; }
	}

	public static PhotonPlayer[] otherPlayers
	{
		// Always empty in this stub, since the local player is the only one; PUN lists the other
		// players in the room.
		get { return new PhotonPlayer[0]; }
	}

	public static int ServerTimestamp
	{
		get { return networkingPeer.ServerTimeInMilliSeconds; }
	}

	public static double time
	{
		get { return (uint)ServerTimestamp / 1000.0; }
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (connectionState == ConnectionState.Disconnected)
		{
			var best = networkingPeer.PingRegions();
			if (PhotonHandler.BestRegionCodeInPreferences == CloudRegionCode.none)
				PhotonHandler.BestRegionCodeInPreferences = best;
		}
		return Connect(PhotonHandler.BestRegionCodeInPreferences);
	}

	public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
	{
		if (connectionState == ConnectionState.Disconnected)
			networkingPeer.PingRegions();
		return Connect(region);
	}

	/// <summary>
	/// Connecting is immediate here: the state and the callbacks change inside this call, while PUN
	/// connects asynchronously and sends them once the server answers.
	/// </summary>
	static bool Connect(CloudRegionCode region)
	{
		if (connectionState != ConnectionState.Disconnected)
		{
			Debug.LogWarning("Connect() only works when disconnected. Current state: " + connectionState);
			return false;
		}
		Debug.Log("PhotonNetwork: connected to region " + region + " (local stand-in)");
		connectionState = ConnectionState.Connected;
		SendMonoMessage("OnConnectedToPhoton");
		SendMonoMessage(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
		return true;
	}

	public static void Disconnect()
	{
		if (connectionState == ConnectionState.Disconnected)
			return;
		connectionState = ConnectionState.Disconnecting;
		room = null;
		connectionState = ConnectionState.Disconnected;
		SendMonoMessage("OnDisconnectedFromPhoton");
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!connected || inRoom)
		{
			Debug.LogError("JoinOrCreateRoom failed. Client is " + (inRoom ? "already in a room." : "not connected."));
			return false;
		}
		room = new Room(roomName, roomOptions);
		SendMonoMessage("OnCreatedRoom");
		SendMonoMessage("OnJoinedRoom");
		return true;
	}

	/// <summary>
	/// PUN raises a kick event for that player, but this stub disconnects the local client for any
	/// non-null player.
	/// </summary>
	public static bool CloseConnection(PhotonPlayer kickPlayer)
	{
		if (!isMasterClient)
		{
			Debug.LogError("CloseConnection: Only the masterclient can kick another player.");
			return false;
		}
		if (kickPlayer == null)
		{
			Debug.LogError("CloseConnection: No such player connected!");
			return false;
		}
		Disconnect();
		return true;
	}

	public static void RPC(PhotonView view, string methodName, PhotonTargets target, bool encrypt, params object[] parameters)
	{
		if (!CanSendRpc(methodName))
			return;
		// AllViaServer and the buffered targets run at once here and nothing is buffered, whereas
		// PUN routes them through the server.
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered || (target == PhotonTargets.MasterClient && !isMasterClient))
			return;
		ExecuteRpc(view, methodName, parameters);
	}

	public static void RPC(PhotonView view, string methodName, PhotonPlayer targetPlayer, bool encrypt, params object[] parameters)
	{
		if (!CanSendRpc(methodName))
			return;
		if (targetPlayer == null)
		{
			Debug.LogError("RPC can't be sent to target PhotonPlayer being null! Did not send \"" + methodName + "\" call.");
			return;
		}
		if (targetPlayer == player)
			ExecuteRpc(view, methodName, parameters);
	}

	static bool CanSendRpc(string methodName)
	{
		if (inRoom)
			return true;
		Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" is not sent.");
		return false;
	}

	static void ExecuteRpc(PhotonView view, string methodName, object[] parameters)
	{
		parameters = parameters ?? new object[0];
		var info = new PhotonMessageInfo(player, time, view);
		var found = false;
		foreach (var behaviour in view.GetComponents<MonoBehaviour>())
		{
			foreach (var method in FindMethods(behaviour.GetType(), methodName))
			{
				if (!method.IsDefined(typeof(PunRPC), true))
					continue;
				var types = method.GetParameters();
				object[] args = null;
				// Methods match on argument count only here; PUN also checks the argument types.
				if (types.Length == parameters.Length)
					args = parameters;
				else if (types.Length == parameters.Length + 1 && types[types.Length - 1].ParameterType == typeof(PhotonMessageInfo))
					args = parameters.Concat(new object[] { info }).ToArray();
				if (args == null)
					continue;
				found = true;
				Invoke(behaviour, method, args);
			}
		}
		if (!found)
			Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute that takes " + parameters.Length + " argument(s).");
	}

	// Sends a PUN callback by name to the message targets: a method taking no parameter is called without
	// them, one taking as many gets them, one taking an object[] gets them all in it.
	internal static void SendMonoMessage(string methodName, params object[] parameters)
	{
		var targets = SendMonoMessageTargets != null
			? SendMonoMessageTargets.ToList()
			: UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Select(b => b.gameObject).Distinct().ToList();
		foreach (var target in targets)
		{
			if (target == null)
				continue;
			foreach (var behaviour in target.GetComponents<MonoBehaviour>())
			{
				if (behaviour == null)
					continue;
				foreach (var method in FindMethods(behaviour.GetType(), methodName))
				{
					var types = method.GetParameters();
					if (types.Length == 0)
						Invoke(behaviour, method, null);
					else if (types.Length == parameters.Length)
						Invoke(behaviour, method, parameters);
					else if (types.Length == 1 && types[0].ParameterType.IsAssignableFrom(typeof(object[])))
						Invoke(behaviour, method, new object[] { parameters });
					else
						continue;
					break;
				}
			}
		}
	}

	static void Invoke(MonoBehaviour behaviour, MethodInfo method, object[] args)
	{
		try
		{
			method.Invoke(behaviour, args);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException ?? e);
		}
	}

	static IEnumerable<MethodInfo> FindMethods(Type type, string methodName)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			foreach (var method in type.GetMethods(flags))
				if (method.Name == methodName)
					yield return method;
	}
}
