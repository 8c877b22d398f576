/*
 * The assets a ride unit preloads before the race (C_PrepareAssetsCache): the prefab of every bike
 * part with the materials of its models at the bike's material index, and the rider and ragdoll
 * prefabs of the rider.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public partial class RideUnit
	{
		IEnumerable<UnityEngine.Object> LoadCacheAssets()
		{
			if (_bikeData != null)
			{
				var constructor = _bikePrefab != null ? _bikePrefab.GetComponent<BikeConstructor>() : null;
				var materialIndex = constructor != null ? constructor.materialIndex : 0;

				foreach (var partData in _bikeData.parts)
				{
					foreach (var asset in LoadBikeModels(partData.partInfo, materialIndex))
						yield return asset;
				}
			}

			if (_riderData != null)
			{
				yield return DBUtils.Load<GameObject>(_riderData.riderInfo, _riderPrefabKey);
				yield return DBUtils.Load<GameObject>(_riderData.riderInfo, _riderRagdollPrefabKey);
			}
		}
	}
}
