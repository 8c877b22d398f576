/*
 * Asks the game server to reconnect, then waits each frame until it is no longer connecting.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions
{
	public class AppActionServerReconnect : AppActionCoroutine
	{
		protected override IEnumerator C_Action()
		{
			GameServer server = GameServer.instance;
			server.Reconnect();
			while (server != null && server.connecting)
				yield return 0;
		}
	}
}
