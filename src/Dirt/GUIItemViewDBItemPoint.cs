/*
 * Finds a named key point on the view's database item and gives the UI that point and its
 * transform.
 */
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class GUIItemViewDBItemPoint : GUIDBItemView
    {
        public string key;

        private KeyPointDBItem _point;

        public KeyPointDBItem point
        {
            get
            {
                // A found point is kept for later reads, but a null result is not stored, so a
                // missing point is looked up again on each access.
                if (_point == null)
                    _point = KeyPointDBItem.Find(dbItem, key);
                return _point;
            }
        }

        public bool hasPoint
        {
            get { return point != null; }
        }

        public Transform pointTransform
        {
            get { return GameUtils.SafeGet(point, p => p.transform); }
        }
    }
}
