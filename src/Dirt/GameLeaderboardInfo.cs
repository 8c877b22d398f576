/*
 * Database entry for a leaderboard, tied to a GameLeaderboard prefab; views read its focusOnMe
 * flag.
 */
namespace Vellatix.Dirt
{
	[DBPrefab( typeof( GameLeaderboard ) )]
	public class GameLeaderboardInfo : DBItem
	{
		public bool focusOnMe;
	}
}
