/*
 * Takes the background pool from scene objects of type TrackBackground, loading each one's
 * TrackItemCustom prefab.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class TrackBackgroundDBItems : TrackBackground
	{
		public override ITrackItem[] GetBackgroundItems()
		{
			var sceneInfos = TrackUtils.GetSceneObjects(TrackObjectType.TrackBackground);
			return sceneInfos.Select(DBUtils.LoadPrefab<TrackItemCustom>).ToArray();
		}
	}
}
