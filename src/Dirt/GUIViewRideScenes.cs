/*
 * View that gives UI bindings a read-only wrapper over the ride scene list, built again on each
 * access.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellatix.Dirt
{
    public class GUIViewRideScenes : GUIView
    {
        public ReadOnlyCollection<RideSceneInfo> rideScenes
        {
            get { return ArrayUtils.AsReadOnly<RideSceneInfo>(RideSceneInfoUtils.scenes); }
        }
    }
}
