/*
 * Simulates leaderboards for testing. ReportScore logs the request, waits _delay through WaitTime
 * and then reports success. Only one report can be pending at a time. The Show methods only log.
 */
using System;
using UnityEngine;

namespace Vellatix.Social
{
    public class SocialScorableTesting : SocialScorable
    {
        [SerializeField]
        private float _delay;

        private Action<bool> _reportScoreCallback;

        public override void ReportScore(int score, string leaderboardId, Action<bool> callback)
        {
            CheckLogin();

            // A second report made while one is pending logs an error and its callback is never
            // invoked.
            if (_reportScoreCallback != null)
            {
                Debug.LogError("Scores already reporting for some leaderboard");
                return;
            }

            _reportScoreCallback = callback;
            Debug.Log("Report score: " + leaderboardId + " " + score);

            this.WaitTime(_delay, () => 
            {
                CommonUtils.SafeInvoke(_reportScoreCallback, true);
                // The slot is cleared after the callback returns, so a report started inside the
                // callback is rejected.
                _reportScoreCallback = null;
            });
        }

        public override void ShowLeaderboard(string leaderboardId)
        {
            Debug.Log("ShowLeaderboard: " + leaderboardId);
        }

        public override void ShowLeaderboards()
        {
            Debug.Log("ShowLeaderboards");
        }
    }
}
