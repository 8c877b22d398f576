/*
 * Counts timeouts of foreground sync commands and, once maxTimeouts is reached while connected,
 * sets code 4 and disconnects the game server. The counter resets only when a server state change
 * finds the server disconnected, so successful commands in between don't reset it. Example: with
 * maxTimeouts 2, the second timeout within one connection disconnects.
 */
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt.Server
{
	public class MiddlewareCheckTimeout : ServerMiddleware
	{
		public const int ErrorCode = 4;

		public int maxTimeouts = 1;

		private int _currentTimeouts;

		private void OnEnable()
		{
			ServerBase.stateChanged += OnServerStateChanged;
		}

		private void OnDisable()
		{
			ServerBase.stateChanged -= OnServerStateChanged;
		}

		private void OnServerStateChanged()
		{
			GameServer instance = GameServer.instance;
			if (!instance.connected)
			{
				_currentTimeouts = 0;
			}
		}

		protected override bool PostProcessImmediate(ServerCommand command)
		{
			GameServer instance = GameServer.instance;
			GameServerCommandInfo serverCommandInfo = command.GetServerCommandInfo();
			if (serverCommandInfo == null || !serverCommandInfo.sync || serverCommandInfo.background)
			{
				return true;
			}
			if (command.timeout)
			{
				_currentTimeouts++;
				if (_currentTimeouts >= maxTimeouts && instance.connected)
				{
					Debug.LogWarning("Disconnect by timeouts (" + _currentTimeouts + ")");
					command.SetErrorCode(4);
					instance.Disconnect();
					return false;
				}
			}
			return true;
		}
	}
}
