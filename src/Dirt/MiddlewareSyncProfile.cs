/*
 * After a command whose info is marked sync, applies the result's changes and customChanges
 * sections to the ServerProfile module. A Change outcome reloads the whole profile unless the info
 * sets customReload. An Error outcome sets code 5 only on a command that had no error yet, so an
 * earlier error code is kept.
 */
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt
{
	public class MiddlewareSyncProfile : ServerMiddleware
	{
		public const int ErrorCode = 5;

		public override bool skipOnError
		{
			get
			{
				return false;
			}
		}

		public override bool skipOnTimeout
		{
			get
			{
				return true;
			}
		}

		protected override bool PostProcessImmediate(ServerCommand command)
		{
			GameServerCommandInfo serverCommandInfo = command.GetServerCommandInfo();
			if (serverCommandInfo == null || !serverCommandInfo.sync)
			{
				return true;
			}
			var result = command.result;
			if (result == null)
			{
				return true;
			}
			ServerProfile instance = AppModules.GetInstance<ServerProfile>();
			ServerProfile.SyncResult syncResult = instance.SyncChanges(result.GetChildOrCreate("changes"), result.GetChildOrCreate("customChanges"));
			if (syncResult == ServerProfile.SyncResult.Change && !serverCommandInfo.customReload)
			{
				instance.ReloadProfile();
			}
			if (syncResult == ServerProfile.SyncResult.Error && !command.hasError)
			{
				command.SetErrorCode(5);
				return false;
			}
			return true;
		}
	}
}
