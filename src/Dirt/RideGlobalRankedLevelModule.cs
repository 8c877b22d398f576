/*
 * Records the local player's rating and leaderboard position at ride start, and again when the
 * local player receives rewards, so the change can be shown. Ratings are read straight from the
 * profile. Positions come from coroutines that load the leaderboard and then write through a
 * setter callback, so they arrive later than the ratings.
 */
using System;
using System.Collections;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class RideGlobalRankedLevelModule : MonoBehaviour
    {
        public GameLeaderboardInfo leaderboardInfo;

        public int myPositionAtStart { get; private set; }
        public int myRatingAtStart { get; private set; }
        public int myPositionAtFinish { get; private set; }
        public int myRatingAtFinish { get; private set; }

        public int deltaRating
        {
            // Positive when the rating rose; for example, 1500 at start and 1520 at finish gives
            // 20.
            get { return myRatingAtFinish - myRatingAtStart; }
        }

        public bool hasDeltaRating
        {
            get { return deltaRating != 0; }
        }

        public bool hasPositionChange
        {
            // Negative positions are excluded. A change is reported only when both positions are
            // zero or more and they differ, for example 12 then 9.
            get { return myPositionAtStart >= 0 && myPositionAtFinish >= 0 && myPositionAtStart != myPositionAtFinish; }
        }

        //
        // EVENTS
        //

        void OnEnable()
        {
            RideReward.localPlayerGetRewards += OnLocalPlayerGetRewards;
        }

        void OnDisable()
        {
            RideReward.localPlayerGetRewards -= OnLocalPlayerGetRewards;
        }

        //
        // GET INFO
        //

        int GetCurrentRating()
        {
            return GameUtils.SafeGet(Profile.instance, (p) => p.rating);
        }

        //
        // UPDATE RATING
        //

        void Start()
        {
            myRatingAtStart = GetCurrentRating();
            StartCoroutine(C_LoadPosition(p => myPositionAtStart = p));
        }

        void OnLocalPlayerGetRewards()
        {
            myRatingAtFinish = GetCurrentRating();
            StartCoroutine(C_LoadPosition(p => myPositionAtFinish = p));
        }

        IEnumerator C_LoadPosition(Action<int> setPosition)
        {
            var leaderboard = GameLeaderboards.instance.GetLeaderboard(leaderboardInfo);
            yield return leaderboard.LoadPlayers();
            setPosition(leaderboard.leaderboardData.localPlayerPosition);
        }
    }
}
