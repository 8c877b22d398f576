/*
 * Holds back commands whose info sets requireLogin until ServerProfile reports a login, polling
 * once per frame in a coroutine. With a positive timeout the wait ends after that many unscaled
 * seconds; otherwise it waits without limit. If the user is still logged out, the command gets
 * code 6 and the callback receives false.
 */
using System;
using System.Collections;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class MiddlewareWaitForLogin : ServerMiddleware
	{
		public const int ErrorCode = 6;

		public float timeout;

		public override void PreProcess(ServerCommand command, Action<bool> callback)
		{
			GameServerCommandInfo serverCommandInfo = command.GetServerCommandInfo();
			if (serverCommandInfo == null || !serverCommandInfo.requireLogin)
			{
				callback.Invoke(true);
			}
			else
			{
				StartCoroutine(C_WaitLogin(command, callback));
			}
		}

		private IEnumerator C_WaitLogin(ServerCommand command, Action<bool> callback)
		{
			ServerProfile serverProfile = AppModules.GetInstance<ServerProfile>();
			float endTime = ((!(timeout > 0f)) ? float.MaxValue : (Time.unscaledTime + timeout));
			while (!serverProfile.isLoggedIn && Time.unscaledTime < endTime)
			{
				yield return 0;
			}
			if (!serverProfile.isLoggedIn)
			{
				command.SetErrorCode(6);
			}
			callback.Invoke(serverProfile.isLoggedIn);
		}
	}
}
