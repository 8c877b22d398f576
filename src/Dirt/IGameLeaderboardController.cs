/*
 * Leaderboard data with a loading flag and methods to reload or clear it.
 */
namespace Vellatix.Dirt
{
    public interface IGameLeaderboardController
    {
        GameLeaderboardData leaderboardData { get; }

        bool loading { get; }

        void ReloadLeaderboard ();
        void ClearLeaderboard ();
    }
}
