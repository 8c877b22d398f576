/*
 * Supplies background groups placed in the scene: Init deactivates each one, and the same
 * serialized array is returned as the background items.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public class TrackBackgroundSceneItems : TrackBackground
    {
        [SerializeField]
        private TrackBackgroundGroup[] _items;

        protected override void Init()
        {
            _items.ForEach(i => i.gameObject.ChangeActive(false));
        }

        public override ITrackItem[] GetBackgroundItems()
        {
            return _items;
        }
    }
}
