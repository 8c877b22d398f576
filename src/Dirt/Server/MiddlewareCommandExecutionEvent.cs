/*
 * Raises static events around each command that has a GameServerCommandInfo: commandStarted before
 * it runs and commandFinished after. When the info sets checkResult, commandSucceed or
 * commandFailed follows, chosen by the command's result flag. Commands without info raise nothing.
 */
using System;
using Vellatix.Server;

namespace Vellatix.Dirt.Server
{
	public class MiddlewareCommandExecutionEvent : ServerMiddleware
	{
		public static event Action<GameServerCommandInfo> commandStarted;

		public static event Action<GameServerCommandInfo> commandFinished;

		public static event Action<GameServerCommandInfo> commandFailed;

		public static event Action<GameServerCommandInfo> commandSucceed;

		protected override bool PreProcessImmediate(ServerCommand command)
		{
			GameServerCommandInfo serverCommandInfo = command.GetServerCommandInfo();
			if (serverCommandInfo != null)
			{
				MiddlewareCommandExecutionEvent.commandStarted.SafeInvoke(serverCommandInfo);
			}
			return true;
		}

		protected override bool PostProcessImmediate(ServerCommand command)
		{
			GameServerCommandInfo serverCommandInfo = command.GetServerCommandInfo();
			if (serverCommandInfo != null)
			{
				MiddlewareCommandExecutionEvent.commandFinished.SafeInvoke(serverCommandInfo);
				// Subscribers always receive commandFinished before the succeed or failed event
				// for the same command.
				if (serverCommandInfo.checkResult)
				{
					if (command.GetResultFlag())
					{
						MiddlewareCommandExecutionEvent.commandSucceed.SafeInvoke(serverCommandInfo);
					}
					else
					{
						MiddlewareCommandExecutionEvent.commandFailed.SafeInvoke(serverCommandInfo);
					}
				}
			}
			return true;
		}
	}
}
