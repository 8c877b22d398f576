/*
 * A track piece with hand-set start and end offsets and an optional custom name. length is the
 * absolute z difference: a start z of 2 and an end z of -8 give 10. An empty customItemName falls
 * back to the base name.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public class TrackItemCustom : TrackItemBase
    {
        public Vector3 startPoint;
        public Vector3 endPoint;

        public override Vector3 deltaStart { get { return startPoint; } }
        public override Vector3 deltaEnd { get { return endPoint; } }
        public override float length { get { return Mathf.Abs( deltaEnd.z - deltaStart.z ); } }

        public string customItemName;
        public override string itemName
        {
            get
            {
                return string.IsNullOrEmpty( customItemName ) ? base.itemName : customItemName;
            }
        }
    }
}
