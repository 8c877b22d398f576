using System.Collections.Generic;
using System.Linq;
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

	public class KeyPoint : MonoBehaviour
	{
		[SerializeField]
		private bool _unique;

		[SerializeField]
		private string _key;

		public virtual string key
		{
			get { return !string.IsNullOrEmpty(_key) ? _key : gameObject.name; }
		}

		protected string GetBaseKey()
		{
			return _key;
		}

		private void OnEnable()
		{
			if (_unique)
			{
				if ((from p in _points select p.key).Contains(key))
				{
					gameObject.ChangeActive(false);
					Destroy(gameObject);
					return;
				}
			}

			_points.Add(this);
		}

		private void OnDisable()
		{
			_points.Remove(this);
		}

		private static readonly List<KeyPoint> _points = new List<KeyPoint>();

		public static KeyPoint Find(string key)
		{
			return string.IsNullOrEmpty(key) ? null : _points.FirstOrDefault(k => k.key == key);
		}

		public static IEnumerable<KeyPoint> FindAll(string key)
		{
			return string.IsNullOrEmpty(key) ? null : _points.Where(k => k.key == key);
		}

		public static GameObject FindGO(string key)
		{
			var point = Find(key);
			return point != null ? point.gameObject : null;
		}

		public static IEnumerable<GameObject> FindAllGO(string key)
		{
			var points = FindAll(key);
			return points != null ? points.Select(p => p.gameObject) : Enumerable.Empty<GameObject>();
		}
	}
}
