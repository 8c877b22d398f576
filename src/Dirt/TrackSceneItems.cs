/*
 * Provides track items placed directly in the scene through serialized start, item and finish
 * arrays. Awake indexes all of them by GameObject name and deactivates each one, so GetTrackItem
 * returns the scene object for a name. The Load methods return the arrays as they are.
 */
namespace Vellatix.Dirt
{
    using System.Collections.Generic;
    using UnityEngine;

    public class TrackSceneItems : Track
    {
        [SerializeField]
        private TrackItemBase[] _items;
        public TrackItemBase[] items { get { return _items; } }

        [SerializeField]
        private TrackItemBase[] _starts;
        public TrackItemBase[] starts { get { return _starts; } }

        [SerializeField]
        private TrackItemBase[] _finishes;
        public TrackItemBase[] finishes { get { return _finishes; } }

        private Dictionary<string, TrackItemBase> _names = new Dictionary<string, TrackItemBase>();

        private void Awake()
        {
            // Union drops repeated references, so an object listed in two arrays is indexed once.
            // ToUniqueDictionary decides how two objects with the same name are handled.
            _names = _items.Union( _starts ).Union( _finishes ).ToUniqueDictionary( t => t.gameObject.name );
            _names.Values.ForEach( t => { t.gameObject.SetActive( false ); } );
        }

        public override IList<ITrackItemInfo> LoadTrackStarts()
        {
            return _starts;
        }

        public override IList<ITrackItemInfo> LoadTrackItems()
        {
            return _items;
        }

        public override IList<ITrackItemInfo> LoadTrackFinishes()
        {
            return _finishes;
        }

        protected override ITrackItem GetTrackItem( string trackItemName )
        {
            return _names.GetValue( trackItemName );
        }
    }
}
