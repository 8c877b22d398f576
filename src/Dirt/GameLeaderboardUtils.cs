/*
 * Builds a leaderboard player from one JSON object. User data is decoded from the whole object,
 * and points and index come from its score and index fields; the point type is left for the
 * caller.
 */
using Vellatix.Json;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public static class GameLeaderboardUtils
	{
		public static GameLeaderboardPlayer ParsePlayer ( IDictionary<string, object> jo )
		{
			var userData = JsonCodingUtils.CreateDecoding<UserData>( jo );

			return new GameLeaderboardPlayer
			{
				userData = userData,
				points = jo.GetInt32( "score" ),
				index = jo.GetInt32( "index" )
			};
		}
	}
}
