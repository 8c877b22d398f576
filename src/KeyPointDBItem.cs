using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
/// Класс для обнаружения отдельных объектов на сцене.
/// 
/// Зарегестрировавшиеся в KeyPoint объекты - потомки KeyPoint, будут доступны всем скриптам по ключу.
/// Ключ определяется параметром _key, либо названием игрового объекта.
/// Помечая потомок _unique = true, он становится private и не могут быть 2 одновременно активных объекта
/// с одинаковым ключом, в таком случае новый объект будет отключен на момент появления,
/// а при отключении обязательно будет удален.

	public class KeyPointDBItem : KeyPoint
	{
		[SerializeField]
		private DBItem _item;

		public DBItem item
		{
			get { return _item; }
		}

		public override string key
		{
			get { return _item.name + GetBaseKey(); }
		}

		public static KeyPointDBItem Find(DBItem item)
		{
			return (KeyPointDBItem) Find(item.name);
		}

		public static KeyPointDBItem Find(DBItem item, string key)
		{
			return (KeyPointDBItem) Find(item.name + key);
		}

		public static IEnumerable<KeyPoint> FindAll(DBItem item)
		{
			return FindAll(item.name);
		}

		public static GameObject FindGO(DBItem item)
		{
			return FindGO(item.name);
		}

		public static IEnumerable<GameObject> FindAllGO(DBItem item)
		{
			return FindAllGO(item.name);
		}
	}
}
