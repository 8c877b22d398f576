/*
 * Builds the enabled ride scenes from the database on first access, sorted by index, and caches
 * them. Later calls return the cached array.
 */
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt {
public static class RideSceneInfoUtils {
    static RideSceneInfo[] _scenes;

    public static RideSceneInfo[] scenes {
        get { return _scenes ?? (_scenes = DB.GetItems<RideSceneInfo>().Where(r => r.enabled).ToArraySorted(s => s.index)); }
    }
}
}
