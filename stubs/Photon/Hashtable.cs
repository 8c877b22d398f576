// Stand-in for the Photon client library (ExitGames.Client.Photon.Hashtable, ConnectionProtocol): the property
// table (its indexer gives null for a missing key) and the transport protocol choice.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { return TryGetValue(key, out var value) ? value : null; }
			set { base[key] = value; }
		}
	}

	public enum ConnectionProtocol : byte
	{
		Udp = 0,
		Tcp = 1,
		WebSocket = 4,
		WebSocketSecure = 5
	}
}
