/*
 * A track piece whose offsets and length come from the referenced TrackModel. itemName returns the
 * GameObject name.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public class TrackItemModel : TrackItemBase, ITrackItem, ITrackItemInfo
    {
        public TrackModel model;

        public string itemName { get { return name; } }
        public override Vector3 deltaStart { get { return model.deltaStart; } }
        public override Vector3 deltaEnd { get { return model.deltaEnd; } }
        public override float length { get { return model.length; } }
    }
}
