/*
 * A pool of clones of one prefab kept as inactive children of the pool's object. A clone is
 * taken from the free ones, or instantiated when none is left, and returns to its own pool when
 * recycled. Each clone remembers the pool that made it; a clone whose pool is gone is destroyed on
 * recycling.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Pooling.Private
{
	public class Pool : MonoBehaviour
	{
		private static readonly Dictionary<GameObject, Pool> _owners = new Dictionary<GameObject, Pool>(ReferenceEqualityComparer.Instance);

		private readonly Stack<GameObject> _free = new Stack<GameObject>();

		public GameObject prefab { get; private set; }

		/// <summary>
		/// Creates a pool object (at the scene root) for clones of the prefab.
		/// </summary>
		public static Pool CreateLocalPool(GameObject prefab)
		{
			var pool = new GameObject(prefab.name + " (Pool)").AddComponent<Pool>();
			pool.prefab = prefab;
			return pool;
		}

		/// <summary>
		/// The pool a clone came from, or null.
		/// </summary>
		public static Pool GetOwner(GameObject clone)
		{
			Pool pool;
			if (clone == null || !_owners.TryGetValue(clone, out pool))
			{
				return null;
			}
			return pool;
		}

		/// <summary>
		/// Instantiates clones until the pool holds count free ones; inactive makes them inactive.
		/// </summary>
		public void FillElements(int count, bool inactive)
		{
			while (_free.Count < count)
			{
				var clone = CreateClone();
				if (inactive)
				{
					clone.SetActive(false);
				}
				_free.Push(clone);
			}
		}

		public T PoolClone<T>() where T : Component
		{
			return PoolClone(true).GetComponent<T>();
		}

		/// <summary>
		/// A free clone, or a new one; it stays a child of the pool until the caller moves it.
		/// </summary>
		public GameObject PoolClone(bool active)
		{
			GameObject clone = null;
			while (clone == null && _free.Count > 0)
			{
				clone = _free.Pop();
			}
			if (clone == null)
			{
				clone = CreateClone();
			}
			clone.SetActive(active);
			return clone;
		}

		/// <summary>
		/// Takes the clone back as a free, inactive child of the pool.
		/// </summary>
		public void Recycle(GameObject clone)
		{
			clone.SetActive(false);
			clone.transform.parent = transform;
			if (!_free.Contains(clone))
			{
				_free.Push(clone);
			}
		}

		private GameObject CreateClone()
		{
			var clone = Instantiate(prefab);
			clone.transform.parent = transform;
			_owners[clone] = this;
			return clone;
		}

		private void OnDestroy()
		{
			var clones = new List<GameObject>();
			foreach (var pair in _owners)
			{
				if (pair.Value == this)
				{
					clones.Add(pair.Key);
				}
			}
			foreach (var clone in clones)
			{
				_owners.Remove(clone);
			}
		}
	}
}
