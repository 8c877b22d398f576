/*
 * MonoBehaviour that pairs a DBItem with a key, with a static set that holds every instance from
 * Awake until OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Vellatix
{
	public class DBResource : MonoBehaviour
	{
		public DBItem item;
		public string key;
		
		private static HashSet<DBResource> _resources = new HashSet<DBResource>();
		
		public static ICollection<DBResource> resources
		{
			get
			{
				return _resources;
			}
		}
		
		private void Awake()
		{
			_resources.Add(this);
		}
		
		private void OnDestroy()
		{
			_resources.Remove(this);
		}
	}
}
