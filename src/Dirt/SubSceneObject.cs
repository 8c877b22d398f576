/*
 * Registers every awake instance in a static set and caches the components on its own game object
 * during Awake, so SubSceneComponent can filter them by type without new lookups.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class SubSceneObject : MonoBehaviour
	{
		private static HashSet<SubSceneObject> _sceneObjectst =
			new HashSet<SubSceneObject>();

		private List<Component> _components = new List<Component>();

		public static ICollection<SubSceneObject> sceneObjectst
		{
			get
			{
				return _sceneObjectst;
			}
		}

		private void Awake()
		{
			_sceneObjectst.Add(this);
			// Components added after Awake are not in this cache.
			GetComponents(_components);
		}

		private void OnDestroy()
		{
			_sceneObjectst.Remove(this);
		}

		public T GetObjectComponent<T>() where T : Component
		{
			return GetObjectComponents<T>().FirstOrDefault();
		}

		public IEnumerable<T> GetObjectComponents<T>() where T : Component
		{
			return _components.SelectOfType<T>();
		}
	}
}
