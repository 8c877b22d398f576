/*
 * One leaderboard row: the user, an index that views show one-based, the points and the type those
 * points are counted in.
 */
namespace Vellatix.Dirt
{
	public class GameLeaderboardPlayer
	{
		public IUserData userData;

		public int index;

		public int points;

		public PointType pointType;
	}
}
