/*
 * Simulates an achievement service for testing. Each request is logged, waits _delay through
 * WaitTime and then reports success. Reporting and unlocking share a single pending-callback slot,
 * so only one of them can be in flight at a time. Progress loading succeeds with an empty list.
 */
using System;
using UnityEngine;

namespace Vellatix.Social
{
    public class SocialAchievementableTesting : SocialAchievementable
    {
        [SerializeField]
        private float _delay;

        private Action<bool> _reportAchievementCallback;
        private Action<bool, AchievementProgressData[]> _getAchievementsProgressCallback;

        public override void ReportAchievement(string id, int currentValue, int maxValue, Action<bool> callback)
        {
            CheckLogin();

            // Report and unlock use the same slot; a second call made while one is pending logs an
            // error and its callback is never invoked.
            if (_reportAchievementCallback != null)
            {
                Debug.LogError("Progress already reporting for some achievement");
                return;
            }

            _reportAchievementCallback = callback;
            Debug.Log("Report achievment: " + id + " " + currentValue + "/" + maxValue);

            this.WaitTime(_delay, () => 
            {
                // Progress is currentValue as a fraction of maxValue, clamped to 0..1: 3 of 4
                // gives 0.75, and a maxValue of 0 gives 0.
                var progress = Mathf.InverseLerp(0, maxValue, currentValue);
                SetLoadedProgress(id, progress);

                CommonUtils.SafeInvoke(_reportAchievementCallback, true);
                // The slot is cleared only after the callback returns, so a report started from
                // inside the callback still finds it taken and is rejected.
                _reportAchievementCallback = null;
            });
        }

        public override void ShowAchievements()
        {
            Debug.Log("ShowAchievements");
        }

        public override void UnlockAchievement(string id, Action<bool> callback)
        {
            CheckLogin();

            if (_reportAchievementCallback != null)
            {
                Debug.LogError("Progress already reporting for some achievement");
                return;
            }

            _reportAchievementCallback = callback;
            Debug.Log("Unlock achievment: " + id);

            this.WaitTime(_delay, () => 
            {
                CommonUtils.SafeInvoke(_reportAchievementCallback, true);
                _reportAchievementCallback = null;
            });
        }

        /// <summary>
        /// Only one load can be pending; a second call logs an error and its callback is never
        /// invoked.
        /// </summary>
        protected override void LoadAchievementsProgress(Action<bool, AchievementProgressData[]> callback)
        {
            if (_getAchievementsProgressCallback != null)
            {
                Debug.LogError("Get achievements progress already executed");
                return;
            }

            Debug.Log("Get achievements progress");
            _getAchievementsProgressCallback = callback;

            this.WaitTime(_delay, () => 
            {
                // Reports success with no entries, so no stored progress is returned.
                CommonUtils.SafeInvoke(_getAchievementsProgressCallback, true, new AchievementProgressData[0]);
                _getAchievementsProgressCallback = null;
            });
        }
    }
}
