namespace Vellatix.Dirt
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public static class TrackUtils
    {
        /// <summary>
        /// Looks up the active scene's RideSceneInfo by scene name and filters the database's scene
        /// objects by scene and object type.
        /// </summary>
        public static RideSceneInfo GetCurrentScene( bool check )
        {
            var sceneName = SceneManager.GetActiveScene();
            var sceneInfo = DB.GetItem<RideSceneInfo>( sceneName.name );
            // A missing entry returns null either way; check only controls whether an error is
            // logged.
            if ( sceneInfo == null )
            {
                if ( check )
                {
                    Debug.LogErrorFormat( "No scene info with name \"{0}\"", sceneName.name );
                }
            }
            return sceneInfo;
        }

        public static IEnumerable<TrackSceneObjectInfo> GetSceneObjects( TrackObjectType type )
        {
            return GetSceneObjects( GetCurrentScene( true ), type );
        }

        public static IEnumerable<TrackSceneObjectInfo> GetSceneObjects( RideSceneInfo sceneInfo, TrackObjectType type )
        {
            // A null sceneInfo selects the objects whose own sceneInfo is null.
            return DB.GetItems<TrackSceneObjectInfo>().Where( i => i.sceneInfo == sceneInfo && i.objectType == type );
        }
    }
}
