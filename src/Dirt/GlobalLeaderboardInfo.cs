/*
 * Leaderboard entry type for global boards, marked with a Title text attribute.
 */
namespace Vellatix.Dirt
{
	[DBText( "Title" )]
	public class GlobalLeaderboardInfo : GameLeaderboardInfo
	{
	}
}
