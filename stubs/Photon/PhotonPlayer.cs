// Stand-in for Photon PUN classic (PhotonPlayer, RoomInfo, Room, RoomOptions, TypedLobby): the one local player,
// the room it creates as master, and their custom property tables. Setting properties merges them (a null value
// removes the key) and sends the PUN callback (OnPhotonPlayerPropertiesChanged / OnPhotonCustomRoomPropertiesChanged).
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	internal readonly int ID;

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		IsLocal = isLocal;
		ID = actorID;
		NickName = name;
	}

	public string NickName { get; set; }

	public bool IsLocal { get; private set; }

	public bool isLocal
	{
		get { return IsLocal; }
	}

	public bool IsMasterClient
	{
		get { return PhotonNetwork.masterClient == this; }
	}

	public Hashtable customProperties { get; private set; } = new Hashtable();

	/// <summary>
	/// Applied and announced at once in this stub, with nothing sent to a server, while PUN also
	/// sends the change to the room.
	/// </summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null)
			return;
		RoomInfo.Merge(customProperties, propertiesToSet);
		PhotonNetwork.SendMonoMessage("OnPhotonPlayerPropertiesChanged", this, propertiesToSet);
	}
}

public class RoomInfo
{
	public Hashtable customProperties { get; private set; } = new Hashtable();

	public string Name { get; protected set; }

	internal static void Merge(Hashtable target, Hashtable changes)
	{
		foreach (var pair in new List<KeyValuePair<object, object>>(changes))
		{
			if (pair.Value == null)
				target.Remove(pair.Key);
			else
				target[pair.Key] = pair.Value;
		}
	}
}

public class Room : RoomInfo
{
	internal Room(string roomName, RoomOptions options)
	{
		Name = roomName;
		IsOpen = options == null || options.IsOpen;
		IsVisible = options == null || options.IsVisible;
		MaxPlayers = options == null ? (byte)0 : options.MaxPlayers;
	}

	public bool IsOpen { get; set; }

	public bool IsVisible { get; set; }

	public byte MaxPlayers { get; set; }

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null)
			return;
		Merge(customProperties, propertiesToSet);
		PhotonNetwork.SendMonoMessage("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
	}
}

public class RoomOptions
{
	public bool IsVisible = true;

	public bool IsOpen = true;

	public byte MaxPlayers;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}
