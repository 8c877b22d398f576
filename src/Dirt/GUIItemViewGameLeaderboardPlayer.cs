/*
 * Exposes the bound leaderboard player's user, rank, points and point type to GUI bindings,
 * reading them on each access.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewGameLeaderboardPlayer : GUIItemView
	{
		public GameLeaderboardPlayer player
		{
			get { return GetItem<GameLeaderboardPlayer>(); }
		}

		#region Player

		public IUserData userData
		{
			get { return player.userData; }
		}

		public string profileId
		{
			get { return userData.id; }
		}

		public int playerIndex
		{
			// Converts the stored zero-based index to a one-based rank, so index 0 shows as 1.
			get { return player.index + 1; }
		}

		public string playerName
		{
			get { return userData.name; }
		}

		[System.Obsolete("Use playerPoints")]
		public int playerScore
		{
			get { return player.points; }
		}

		public int playerPoints
		{
			get { return player.points; }
		}

		public PointType pointType
		{
			get { return player.pointType; }
		}
		
		public bool isLocalPlayer
		{
			get { return userData.IsLocalPlayer(); }
		}

		#endregion
	}
}
