/*
 * Sends the configured get-time command to the game server and hands back an unfinished
 * ServerTimeRequest; the command callback finishes it later.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class DefaultServerTimeProvider : MonoBehaviour, IServerTimeProvider
	{
		[NotNullField]
		public GameServerCommandInfo getServerTimeCommand;
		
		ServerTimeRequest IServerTimeProvider.CreateRequest(IDictionary<string, object> data)
		{
			var request = new ServerTimeRequest();

			var command = GameServer.instance.CreateCommand(getServerTimeCommand);
			command.callback = () =>
			{
				// Timings are copied before Finish so that a poller seeing done already has a
				// valid lengthMS; a failed command leaves them unset.
				if (command.GetResultFlag())
				{
					var serverTime = command.result.GetDateTime("serverDateTime", System.DateTime.Now);
					request.startedAt = command.transportStartedAt;
					request.finishedAt = command.transportFinishedAt;
					request.Finish(true, serverTime);
				}
				else
				{
					request.Finish(false, default(System.DateTime));
				}
			
			};
			command.start();
			
			return request;
		}
	}
}
