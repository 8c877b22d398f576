/*
 * Plain data holders for connection parameters: user name, region, and a nested room's name and
 * player limit.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class NetworkConnectData
	{
		public string userName;
		public string regionCode;
		public RoomConnectData roomData;
	}

	public class RoomConnectData
	{
		public string roomName;
		public int maxPlayers;
	}
}
