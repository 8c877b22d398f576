/*
 * Generic manager for one database item type. On Awake the registered global instance loads every
 * TItem that passes Filter, sorts the items, clones each one's prefab under this transform, and
 * maps the item to its component. Subclasses customise the process through Filter, Sort,
 * InitComponent, Init and useImplements. The map is static for each closed generic type.
 * GetComponent therefore works without an instance, but the map is shared by every manager with
 * the same type pair.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class DBItemsManager<TItem, TComponent> : MonoBehaviour, IDebuggable
		where TItem : DBItem where TComponent : Component
	{
		static readonly Dictionary<TItem, TComponent> _componetsByItems = new Dictionary<TItem, TComponent>();

		static DBItemsManager<TItem, TComponent> _manager;

		TItem[] _items;

		TComponent[] _components;

		public IDictionary<TItem, TComponent> componetsByItems
		{
			get { return _componetsByItems; }
		}

		public TItem[] items
		{
			get { return _items; }
		}

		public TComponent[] components
		{
			get { return _components; }
		}

		public static DBItemsManager<TItem, TComponent> manager
		{
			get { return _manager; }
		}

		public DebugSettings debugSettings;

		DebugSettings IDebuggable.debugSettings
		{
			get { return debugSettings; }
		}

		void Awake()
		{
			// Only the instance accepted by CheckGlobalInstance loads items; any other instance
			// stops here.
			if(!this.CheckGlobalInstance(ref _manager))
				return;

			TItem[] items = DB.GetItems<TItem>().Where(Filter).ToArray();
			Sort(items);

			foreach (TItem info in items)
			{
				// With useImplements the prefab comes from the item's supported implementation,
				// while the map key stays the original item.
				DBItem key = useImplements ? info.GetSupportedImplementationOrSelf() : info;
				TComponent com = DBUtils.LoadPrefab<TComponent>(key);
				if (com == null)
				{
					this.LogError("No prefab for item: " + info);
					continue;
				}

				TComponent comp = com.Clone();
				comp.transform.ResetPRS(transform);
				comp.name = info.name;
				InitComponent(info, comp);
				// Dictionary.Add throws if the same item is already mapped.
				_componetsByItems.Add(info, comp);
			}

			// Keys and Values enumerate in matching order, so items[i] and components[i] belong
			// together.
			_items = _componetsByItems.Keys.ToArray();
			_components = _componetsByItems.Values.ToArray();

			Init();
		}

		protected virtual void Init()
		{
		}

		protected virtual void InitComponent(TItem item, TComponent component)
		{
		}

		protected virtual bool Filter(TItem item)
		{
			return true;
		}

		protected virtual void Sort(TItem[] items)
		{
		}

		public static TComponent GetComponent(TItem item)
		{
			return _componetsByItems.GetValue(item);
		}

		protected virtual bool useImplements
		{
            get { return false;  }
		}
	}
}
