/*
 * Re-raises the ride's pre-start, start and finish events as static events that carry the current
 * level info. Listeners therefore get the level without reading Ride themselves. The relay works
 * only while an instance of this component is enabled.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RideEvents : MonoBehaviour
    {
        public static event Action<IPlayableInfo> rideLevelPreStart;
        public static event Action<IPlayableInfo> rideLevelStart;
        public static event Action<IPlayableInfo> rideLevelFinish;

        /// <summary>
        /// Read at the moment each event fires, so it reflects the ride's level at that time.
        /// </summary>
        IPlayableInfo GetLevelInfo()
        {
            return Ride.instance.levelInfo;
        }

        void OnEnable()
        {
            Ride.ridePreStart += OnRidePreStart;
            Ride.rideStart += OnRideStart;
            Ride.rideFinish += OnRideFinish;
        }

        void OnDisable()
        {
            Ride.ridePreStart -= OnRidePreStart;
            Ride.rideStart -= OnRideStart;
            Ride.rideFinish -= OnRideFinish;
        }

        void OnRidePreStart()
        {
            CommonUtils.SafeInvoke(rideLevelPreStart, GetLevelInfo());
        }

        void OnRideStart()
        {
            CommonUtils.SafeInvoke(rideLevelStart, GetLevelInfo());
        }

        void OnRideFinish()
        {
            CommonUtils.SafeInvoke(rideLevelFinish, GetLevelInfo());
        }
    }
}
