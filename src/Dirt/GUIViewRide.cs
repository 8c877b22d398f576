/*
 * Ride view that reads everything live from Ride.instance and asks the GUI to refresh on ride
 * pre-start, ride start and unit creation. Back navigation and the exit and restart actions go
 * straight to the ride.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

using UnityEngine;


namespace Vellatix.Dirt
{
    public class GUIViewRide : GUIView, ICustomFrameBack
    {
        #region properties
        public Ride ride { get { return Ride.instance; } }

        public ReadOnlyCollection<IRidePlayer> players { get { return ride.players.AsReadOnly(); } }

        public IRidePlayer localPlayer { get { return ride.localPlayer; } }

        public bool rideStarted { get { return ride.isRideStarted; } }
        /// <summary>
        /// True only once the ride has started and the countdown has reached zero or below.
        /// </summary>
        public bool rideFullyStarted { get { return rideStarted && ride.timeBeforeStart <= 0; } }

        public IPlayableInfo levelInfo { get { return ride.levelInfo; } }
        #endregion

        public bool CustomBack()
        {
            G_Exit();
            // Returning true tells the frame system that the back press is handled here, by
            // leaving the ride.
            return true;
        }

        public void G_Exit()
        {
            ride.Exit();
        }

        public void DefaultExit()
        {
            ride.Exit();
        }

        public void Restart()
        {
            ride.Restart();
        }

        #region MonoBehaviour
        void OnEnable()
        {
            Ride.ridePreStart += OnBehaviourUpdated;
            Ride.rideStart += OnBehaviourUpdated;

            Ride.unitsCreated += OnBehaviourUpdated;
        }

        void OnDisable()
        {
            Ride.ridePreStart -= OnBehaviourUpdated;
            Ride.rideStart -= OnBehaviourUpdated;

            Ride.unitsCreated -= OnBehaviourUpdated;
        }
        #endregion
    }
}
