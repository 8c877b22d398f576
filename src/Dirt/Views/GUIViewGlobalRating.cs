/*
 * View that works out the player's league, division and progress values from the Profile
 * singleton's rating through PlayerRankUtils, recomputing them on each read. It also exposes the
 * leaderboards of the GlobalRankedLevels module.
 */
namespace Vellatix.Dirt.Views
{
    public class GUIViewGlobalRating : GUIView
    {
        public GlobalRankedLevels module
        {
            get { return AppModules.GetInstance<GlobalRankedLevels>(); }
        }

        public int globalRating
        {
            get { return Profile.instance.rating; }
        }

        public GameLeagueInfo globalRank
        {
            get { return PlayerRankUtils.GetLeague(globalRating); }
        }

        public float rankProgress
        {
            get { return PlayerRankUtils.GetCurrentRankProgress(globalRating); }
        }

        public GameDivisionInfo globalDivision
        {
            get { return PlayerRankUtils.GetDivision(globalRating); }
        }

        public float divisionProgress
        {
            // The division is looked up again from the rating before the progress within it is
            // computed.
            get { return PlayerRankUtils.GetDivisionProgress(globalDivision, globalRating); }
        }

        public GameLeaderboardInfo[] leaderboards
        {
            get { return module.leaderboards; }
        }
    }
}
