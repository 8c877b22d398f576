/*
 * Database entry for a track object prefab, tied to a ride scene and an object type; it presents
 * trackItemName and trackItemLength as the ITrackItemInfo name and length.
 */
using UnityEngine;

using Vellatix.NGUI;

namespace Vellatix.Dirt
{
    [DBPrefab]
    public class TrackSceneObjectInfo : DBItem, ITrackItemInfo
    {
        [NotNullField]
        public RideSceneInfo sceneInfo;

        public TrackObjectType objectType;

        [NotNullField]
        [NotEmptyFiled]
        public string trackItemName;

        public float trackItemLength;

        string ITrackItemInfo.itemName
        {
            get
            {
                return trackItemName;
            }
        }
            
        float ITrackItemInfo.length
        {
            get
            {
                return trackItemLength;
            }
        }
    }
}
