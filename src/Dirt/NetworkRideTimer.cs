/*
 * Makes the ride clock read network time from the RideNetworkService on the same object, so event
 * timestamps and the race clock use one time base.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class NetworkRideTimer : RideTimer
    {
        RideNetworkService _service;

        public override double timer
        {
            get { return _service.networkTime; }
        }

        void Awake()
        {
            _service = this.GetComponent<RideNetworkService>();
        }
    }
}
