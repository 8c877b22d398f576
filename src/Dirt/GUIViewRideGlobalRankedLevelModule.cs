/*
 * Derives the ride result screen's rating, leaderboard-position, league and division changes from
 * the ranked module's start and finish values. The module is looked up in OnShow, and every
 * property reads it live, so no property can be read before the view has been shown. The league
 * and division are recomputed from the rating each time through PlayerRankUtils. The
 * progress-at-finish values are pinned to 0 or 1 when the league or division changed, so a bar
 * empties or fills instead of jumping to the new tier's progress.
 */
using UnityEngine;
using Vellatix.NGUI;

namespace Vellatix.Dirt
{
    public class GUIViewRideGlobalRankedLevelModule : GUIView
    {
        private RideGlobalRankedLevelModule _module;

        public int myRatingAtStart { get { return _module.myRatingAtStart; } }
        public int myRatingAtFinish { get { return _module.myRatingAtFinish; } }
        public int deltaRating { get { return _module.deltaRating; } }
        public bool hasDeltaRating { get { return _module.hasDeltaRating; } }
        public bool loseRating { get { return hasDeltaRating && myRatingAtFinish < myRatingAtStart; } }
        public bool earnRating { get { return hasDeltaRating && myRatingAtFinish > myRatingAtStart; } }

        public int myPositionAtStart { get { return _module.myPositionAtStart; } }
        public int myPositionAtFinish { get { return _module.myPositionAtFinish; } }
        public bool hasPositionChange { get { return _module.hasPositionChange; } }
        /// <summary>
        /// A larger position number counts as a loss. For example, going from 5 to 3 sets
        /// earnPostion, and going from 3 to 5 sets losePositon.
        /// </summary>
        public bool losePositon { get { return hasPositionChange && myPositionAtFinish > myPositionAtStart; } }
        public bool earnPostion { get { return hasPositionChange && myPositionAtFinish < myPositionAtStart; } }

        public GameLeagueInfo leagueAtStart { get { return PlayerRankUtils.GetLeague(myRatingAtStart); } }
        public GameLeagueInfo leagueAtFinish { get { return PlayerRankUtils.GetLeague(myRatingAtFinish); } }

        public float rankProgressAtStart { get { return PlayerRankUtils.GetCurrentRankProgress(myRatingAtStart); } }
        public float rankProgressAtFinish
        {
            get
            {
                // A demotion reports 0 and a promotion reports 1, so the value describes the start
                // league's bar rather than the new league's. The demotion check runs first.
                if (loseRank) return 0;
                if (earnRank) return 1;
                return PlayerRankUtils.GetCurrentRankProgress(myRatingAtFinish);
            }
        }

        /// <summary>
        /// Compares the league objects returned for the two ratings, not the ratings themselves.
        /// </summary>
        public bool rankChanged { get { return leagueAtStart != leagueAtFinish; } }
        /// <summary>
        /// A league change gives no direction, so the direction comes from the rating delta. If
        /// hasDeltaRating is false, both loseRank and earnRank stay false even when the league
        /// differs.
        /// </summary>
        public bool loseRank { get { return rankChanged && loseRating; } }
        public bool earnRank { get { return rankChanged && earnRating; } }

        public GameDivisionInfo divisionAtStart { get { return PlayerRankUtils.GetDivision (myRatingAtStart); } }
        public GameDivisionInfo divisionAtFinish { get { return PlayerRankUtils.GetDivision (myRatingAtFinish); } }

        public float divisionProgressAtStart { get { return PlayerRankUtils.GetDivisionProgress(divisionAtStart, myRatingAtStart); } }
        public float divisionProgressAtFinish 
        {
            get
            {
                // Uses the same pinning as rankProgressAtFinish, but driven by the division rather
                // than the league.
                if (loseDivision) return 0;
                if (earnDivision) return 1;
                return PlayerRankUtils.GetDivisionProgress (divisionAtFinish, myRatingAtFinish);
            }
        }

        public bool divisionChanged { get { return divisionAtStart != divisionAtFinish; } }
        public bool loseDivision { get { return divisionChanged && loseRating; } }
        public bool earnDivision { get { return divisionChanged && earnRating; } }

        protected override void OnShow()
        {
            // The module is searched under the ride again on every show, so a module replaced
            // between shows is picked up.
            _module = Ride.instance.GetComponentInChildren<RideGlobalRankedLevelModule>();
        }
    }
}
