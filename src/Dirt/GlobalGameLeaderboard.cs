/*
 * Fetches players from the game server. It waits until the server profile is logged in, then sends
 * the configured command with the useCountry flag and parses the players list from the reply.
 */
using Vellatix.Json;
using Vellatix.Server;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Dirt
{
	public class GlobalGameLeaderboard : GameLeaderboard
	{
		#region Paramters

		public GameServerCommandInfo getPlayersCommand;

		public bool useCountry;

		#endregion

		#region Methods

		protected override IEnumerator C_LoadPlayers (CoroutineResult<GameLeaderboardPlayer[]> result)
		{
			var serverProfile = AppModules.GetInstance<ServerProfile>();

			// Checks once per frame with no timeout, so the load stays pending for as long as the
			// profile is logged out.
			while( serverProfile.isLoggedIn == false )
			{
				yield return 0;
			}

			var command = GameServer.instance.CreateCommand( getPlayersCommand );
			command.data.Set( "useCountry", useCountry );

			yield return command.start.Invoke();

			if( command.GetResultFlag() )
			{
				result.resultValue = command.result.GetChildren<IDictionary<string,object>>( "players" ).Select( GameLeaderboardUtils.ParsePlayer ).ToArray();
			}
			else
			{
				// A failed command yields an empty array rather than null, which the base class
				// needs when it stamps the players.
				result.resultValue = ArrayUtils.EmptyArray<GameLeaderboardPlayer>();
			}
		}
		#endregion
	}
}
