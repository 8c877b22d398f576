/*
 * Region probing: start with CheckRegions, watch IsChecking, then read the best region and the
 * ping of each region.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    public interface INetworkRegions
    {
        bool HasBestRegion ();
        bool IsChecking ();

        void CheckRegions ();

        string GetBestRegion ();

        IEnumerable<KeyValuePair<string, int>> GetRegionPings ();
    }
}
