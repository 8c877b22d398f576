/*
 * Supplies the ride clock from Unity's scaled game time, Time.time, in seconds.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class LocalRideTimer : RideTimer
    {
        public override double timer
        {
            get { return Time.time; }
        }   
    }
}
