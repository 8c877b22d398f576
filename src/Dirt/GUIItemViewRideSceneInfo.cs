/*
 * Item view that exposes a ride scene's enabled flag and its position for display.
 */
namespace Vellatix.Dirt
{
    public class GUIItemViewRideSceneInfo : GUIDBItemView
    {
        public RideSceneInfo sceneInfo
        {
            get { return GetItem<RideSceneInfo>(); }
        }

        public int index
        {
            // Counts from one for display, so a scene at index 0 shows as 1.
            get { return sceneInfo.index + 1; }
        }

        public bool sceneEnabled
        {
            get { return sceneInfo.enabled; }
        }
    }
}
