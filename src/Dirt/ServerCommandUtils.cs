/*
 * Extension methods that read and write per-command settings kept in a ServerCommand's options,
 * plus the result flag of its reply.
 */
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt
{
	public static class ServerCommandUtils
	{
		public static void SetServerCommandInfo( this ServerCommand command, GameServerCommandInfo info )
		{
			// Stored under commandInfo, the key GetServerCommandInfo reads back.
			command.options.Set( "commandInfo", info );
		}

		public static GameServerCommandInfo GetServerCommandInfo( this ServerCommand command )
		{
			// Returns null when no command info was stored.
			return command.options.GetDBItem<GameServerCommandInfo>( "commandInfo", null );
		}

		public static bool GetResultFlag( this ServerCommand command )
		{
			// False when there is no result yet or the result's result field is not true;
			// GlobalGameLeaderboard uses this to choose between parsing the players and an empty
			// list.
			return command.result != null && command.result.GetBool( "result" );
		}

		public static bool GetBackgroundFlag( this ServerCommand command )
		{
			return command.options.GetBool( "background" );
		}

		public static void SetBackgroundFlag( this ServerCommand command, bool enabled )
		{
			command.options.Set( "background", enabled );
		}

		public static bool GetSyncFlag( this ServerCommand command )
		{
			return command.options.GetBool( "sync" );
		}

		public static void SetSyncFlag( this ServerCommand command, bool enabled )
		{
			command.options.Set( "sync", enabled );
		}

		public static void SetLoadingScreenFlag( this ServerCommand command, bool enabled )
		{
			command.options.Set( "loadingScreen", enabled );
		}

		public static void SetCheckResultFlag( this ServerCommand command, bool enabled )
		{
			command.options.Set( "checkResult", enabled );
		}

		public static void SetInputKeys( this ServerCommand command, string[] keys )
		{
			command.options.Set( "input", keys );
		}

		public static void SetOutputKeys( this ServerCommand command, string[] keys )
		{
			command.options.Set( "output", keys );
		}

		public static bool HasErrorCode( this ServerCommand command )
		{
			// Zero counts as no error, so a code of 0 cannot be told apart from an unset one.
			return GetErrorCode( command ) != default( int );
		}

		public static int GetErrorCode( this ServerCommand command )
		{
			// Read from the command's options, not from the server result.
			return command.options.GetInt32( "errorCode" );
		}

		public static void SetErrorCode( this ServerCommand command, int code )
		{
			command.options.Set( "errorCode", code );
		}
	}
}
