/*
 * Waits each frame until the profile reports a login and, if a game server exists, it is also
 * connected.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions
{
	public class AppActionWaitLogin : AppActionCoroutine
	{
		protected override IEnumerator C_Action()
		{
			ServerProfile module = AppModules.GetInstance<ServerProfile>();
			GameServer server = GameServer.instance;
			while (server != null && !server.connected || !module.isLoggedIn)
				yield return 0;
		}
	}
}
