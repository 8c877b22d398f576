/*
 * Shared pools keyed by prefab, and recycling of any pooled clone back to the pool it came from.
 * A prefab without a pool is simply instantiated, and an object that belongs to no living pool is
 * destroyed when recycled.
 */
using System.Collections.Generic;
using Vellatix.Pooling.Private;
using UnityEngine;

namespace Vellatix
{
	public static class PoolUtils
	{
		private static readonly Dictionary<GameObject, Pool> _pools = new Dictionary<GameObject, Pool>(ReferenceEqualityComparer.Instance);

		/// <summary>
		/// Creates the prefab's shared pool with count inactive clones.
		/// </summary>
		public static Pool PoolCreate(GameObject prefab, int count)
		{
			var pool = Pool.CreateLocalPool(prefab);
			pool.FillElements(count, true);
			_pools[prefab] = pool;
			return pool;
		}

		public static bool HasPool(GameObject prefab)
		{
			Pool pool;
			return prefab != null && _pools.TryGetValue(prefab, out pool) && pool != null;
		}

		/// <summary>
		/// A clone from the prefab's pool, or a new instance when the prefab has none.
		/// </summary>
		public static GameObject PoolClone(GameObject prefab, bool active)
		{
			if (HasPool(prefab))
			{
				return _pools[prefab].PoolClone(active);
			}
			var clone = Object.Instantiate(prefab);
			clone.SetActive(active);
			return clone;
		}

		public static void Recycle(GameObject clone)
		{
			var pool = Pool.GetOwner(clone);
			if (pool != null)
			{
				pool.Recycle(clone);
			}
			else
			{
				Object.Destroy(clone);
			}
		}

		public static void Recycle(this Component component)
		{
			Recycle(component.gameObject);
		}
	}
}
