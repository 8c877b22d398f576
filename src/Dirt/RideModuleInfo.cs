/*
 * Database item for a ride module that holds a priority, an enabled flag and the rides it applies
 * to.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    [DBPrefab]
    public partial class RideModuleInfo : DBItem
    {
        [Header("Empty = All")]
        [NotNullField]
        public RideInfo[] rides;

        public int priority;
        public bool enabled = true;
    }

    // IS COMPATIBLE

    public partial class RideModuleInfo : DBItem
    {
        public bool IsCompatible(RideInfo rideInfo)
        {
            // An empty rides array matches every ride.
            return rides.Length == 0 || rides.Contains(rideInfo);
        }
    }
}
