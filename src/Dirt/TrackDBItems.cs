/*
 * Provides track items from database entries for the active scene. Awake indexes the scene's
 * start, item and finish objects by name, so GetTrackItem can load the matching TrackItemCustom
 * prefab on request. The three Load methods query the database for the current scene again on
 * every call.
 */
namespace Vellatix.Dirt
{
    using System.Collections.Generic;
    using UnityEngine;

    public class TrackDBItems : Track
    {
        private Dictionary<string, TrackSceneObjectInfo> _sceneObjects = new Dictionary<string, TrackSceneObjectInfo>();

        private void Awake()
        {
            RideSceneInfo sceneInfo = TrackUtils.GetCurrentScene( true );
            if ( sceneInfo == null )
            {
                // Without scene info the index stays empty.
                return;
            }
            _sceneObjects.Clear();
            // Starts, items and finishes are added in that order under one shared index.
            TrackUtils.GetSceneObjects( sceneInfo, TrackObjectType.TrackStart ).ForEach( AddSceneObject );
            TrackUtils.GetSceneObjects( sceneInfo, TrackObjectType.TrackItem ).ForEach( AddSceneObject );
            TrackUtils.GetSceneObjects( sceneInfo, TrackObjectType.TrackFinsih ).ForEach( AddSceneObject );
        }

        private void AddSceneObject( TrackSceneObjectInfo item )
        {
            // The key is trackItemName, or the object's name when that is null or empty.
            string name = item.trackItemName;
            if ( string.IsNullOrEmpty( name ) )
            {
                name = item.name;
            }
            _sceneObjects.AddOrSet( name, item );
        }

        protected override ITrackItem GetTrackItem( string trackItemName )
        {
            TrackSceneObjectInfo info = _sceneObjects.GetValue( trackItemName );
            return info == null ? null : DBUtils.LoadPrefab<TrackItemCustom>( info );
        }

        public override IList<ITrackItemInfo> LoadTrackStarts()
        {
            // Ignores the cached index and looks the scene up again, which logs an error when the
            // scene has no info.
            return TrackUtils.GetSceneObjects( TrackObjectType.TrackStart ).ToArray();
        }

        public override IList<ITrackItemInfo> LoadTrackItems()
        {
            return TrackUtils.GetSceneObjects( TrackObjectType.TrackItem ).ToArray();
        }

        public override IList<ITrackItemInfo> LoadTrackFinishes()
        {
            return TrackUtils.GetSceneObjects( TrackObjectType.TrackFinsih ).ToArray();
        }
    }
}
