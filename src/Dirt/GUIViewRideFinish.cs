/*
 * Finish-screen view that lists players by position and reports whether the local player won and
 * what the RideReward module granted. It refreshes when a player finishes, when the ride ends or
 * when rewards arrive. Continue raises the static continuePressed event for whatever handles
 * leaving the screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Vellatix.Dirt
{
    public class GUIViewRideFinish : GUIView
    {
        public static event Action continuePressed;

        #region Properties
        public Ride ride { get { return Ride.instance; } }

        public ReadOnlyCollection<IRidePlayer> playersByPosition { get { return ride.playersByPosition.AsReadOnly(); } }

        /// <summary>
        /// Also disabled when there is no ride, since most properties read Ride.instance.
        /// </summary>
        public override bool sourceEnabled { get { return base.sourceEnabled && ride != null; } }

        public bool localPlayerWon { get { return ride.isLocalPlayerWin; } }

        public RideReward rideReward { get { return Ride.GetModule<RideReward>(); } }
        /// <summary>
        /// Without a RideReward module, the reward list is empty and the rating change is zero
        /// rather than null.
        /// </summary>
        public CurrencyRewardData[] rewards { get { return rideReward == null ? new CurrencyRewardData[0] : rideReward.rewardCurrencies; } }
        public int ratingDelta { get { return rideReward == null ? 0 : rideReward.ratingDelta; } }

        public bool hasRewards { get { return rideReward != null && rideReward.hasReward; } }

        /// <summary>
        /// Zero counts as a win, so a ride without a reward module also reports winRating true.
        /// </summary>
        public bool winRating { get { return ratingDelta >= 0; } }
        #endregion

        #region MonoBehaviour
        protected void OnEnable()
        {
            Ride.playerFinished += OnPlayerFinished;
            Ride.rideFinish += OnRideFinish;

            RideReward.localPlayerGetRewards += OnLocalPlayerGetRewards;
        }

        protected void OnDisable()
        {
            Ride.playerFinished -= OnPlayerFinished;
            Ride.rideFinish -= OnRideFinish;

            RideReward.localPlayerGetRewards -= OnLocalPlayerGetRewards;
        }

        void OnPlayerFinished(IRidePlayer player)
        {
            OnBehaviourUpdated();
        }

        void OnRideFinish()
        {
            OnBehaviourUpdated();
        }

        void OnLocalPlayerGetRewards()
        {
            OnBehaviourUpdated();
        }
        #endregion

        public void Continue()
        {
            continuePressed.SafeInvoke();
        }
    }
}
