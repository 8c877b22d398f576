/*
 * Targets a component on a prefab linked to a database item. The prefab registered for the item
 * under a key is found among the loaded resources, cached, and searched for a child component of
 * the member's declared type. The member name and type come from serialized member data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Vellatix.Dirt
{
	[Serializable]
	public class DBItemComponentPropertyDelegate : PropertyDelegateBase
	{
		[SerializeField]
		private DBItem _dbItem;
		[SerializeField]
		private TypeMemberData _memberData;

		private Dictionary<int, GameObject> _prefabsCache = new Dictionary<int, GameObject>();

		[SerializeField]
		private string _prefabKey = "Prefab";

		public override bool canCheckTargetInEditor { get { return false; } }

		public override object GetTarget()
		{
			int key = _dbItem.GetHashCode() ^ _prefabKey.GetHashCode();
			GameObject prefab;
			if (!_prefabsCache.TryGetValue(key, out prefab))
			{
				var res = DBResource.resources.FirstOrDefault(r => r.item == _dbItem && r.key == _prefabKey);
				prefab = res != null ? res.gameObject : null;

				// A missing prefab is cached as null as well, so later calls skip the search even
				// if the resource appears afterward.
				_prefabsCache.Add(key, prefab);
			}

			return prefab != null ? prefab.GetComponentInChildren(GetTargetType()) : null;
		}

		public override string GetMemberName() { return _memberData.memberName; }

		public override Type GetTargetType() { return ReflectionUtils.DeserializeType(_memberData.typeName); }
	}
}
