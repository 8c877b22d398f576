/*
 * Common base for track pieces. Subclasses supply the start and end offsets and the length,
 * itemName defaults to the GameObject name, and editor gizmos show the points and player lines.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;
    
    public abstract class TrackItemBase : MonoBehaviour, ITrackItem, ITrackItemInfo
    {
        public virtual string itemName { get { return name; } }
        public abstract Vector3 deltaStart { get; }
        public abstract Vector3 deltaEnd { get; }
        public abstract float length { get; }

        private void OnDrawGizmos()
        {
            TrackItemUtils.DrawGizmosPoints( this );
            TrackItemUtils.DrawGizmosLines( this );
        }
        
        Transform ITrackItem.transform { get { return transform; } }
        GameObject ITrackItem.gameObject { get { return gameObject; } }
    }
}
