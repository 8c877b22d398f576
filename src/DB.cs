/*
 * Keeps a static, name-indexed catalogue of the DBItems that DBLoader supplies, plus the root DB
 * asset itself. Every public accessor first calls CheckInstance, which loads the DB and its items
 * on first use. Clear drops all of it, so the next access loads everything again. Single items are
 * found by exact name in a dictionary, while lists by type are built on demand and cached until
 * Clear.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections.ObjectModel;

namespace Vellatix
{
	public class DB : DBItem
	{
		private static DB _instance;
		
        private static readonly List<DBItem> _items = new List<DBItem>();
        private static readonly Dictionary<string, DBItem> _itemsByName = new Dictionary<string, DBItem>();
        /// <summary>
        /// Per-type cache that GetItems&lt;T&gt; fills lazily; arrays are stored as DBItem[] and
        /// cast back to T[] when read.
        /// </summary>
        private static readonly Dictionary<System.Type, DBItem[]> _itemsByType = new Dictionary<System.Type, DBItem[]>();
        
		public static DB instance
		{
			get
			{
				CheckInstance();
				return _instance;
			}
		}
		
		public static DBStore defaultStore
		{
			get
			{
				// DB is itself a DBItem, so this is the DB asset's own serialized store.
				if(!instance.store)
				{
					throw new UnityException("Wrong DB.store!!!");
				}
				return instance.store;
			}
		}
		
		public static Vellatix.Json.Hash dbSettings
		{
			get
			{
				return defaultStore.settings;
			}
		}
		
		public static void Clear()
		{
			_instance = null;
			_items.Clear();
			_itemsByName.Clear();
			_itemsByType.Clear();
		}
		
		private static void CheckInstance()
		{
			if (_instance != null)
			{
				return;
			}

			Clear();

			DBLoader loader = DBLoader.instance;
			
			if (loader == null)
			{
				Debug.LogError("No DBLoader instance");
				// _instance stays null here, so the next access tries loading again.
				return;
			}

			_instance = loader.LoadDB();
			
			if (_instance == null)
			{
				Debug.LogError("No DB instance from DBLoader");
				return;
			}

			foreach(DBItem item in loader.LoadDBItems())
			{
				_items.Add(item);
				_itemsByName.AddOrSet(item.name, item);
			}

			// Keeps _items in name order; the per-type lists are built from it.
			_items.Sort(i => i.name);
		}

		public static T GetItem<T>() where T : DBItem
		{
			return GetItems<T>().First();
		}
		
		public static DBItem GetItem(string name)
		{
			return GetItem<DBItem>(name, false);
		}
		
		public static T GetItem<T>(string name) where T : DBItem
		{
			return GetItem<T>(name, false);
		}
		
		public static T GetItem<T>(string name, bool throwError) where T : DBItem
		{
			CheckInstance();
			if(string.IsNullOrEmpty(name))
			{
				if(throwError)
				{
					throw new UnityException("Can't find item with empty name");
				}
				return null;
			}
			
			DBItem item;
			// An item found under the name but of another type counts as missing:
			// GetItem<DBStore>("English") on a LanguageInfo named English returns null, or throws
			// when throwError is true.
			if (_itemsByName.TryGetValue(name, out item))
			{
				T value = item as T;
				if(value != null)
				{
					return value;
				}
			}

			if(throwError)
			{
				throw new UnityException(string.Format("No item {0} with name {1}", typeof(T), name));
			}
			
			return null;
		}

		public static ReadOnlyCollection<DBItem> GetItems()
		{
			return GetItems<DBItem>();
		}
		
		public static ReadOnlyCollection<T> GetItems<T>() where T : DBItem
		{
			CheckInstance();
			
			DBItem[] list;
			if(!_itemsByType.TryGetValue(typeof(T), out list))
			{
				list = _items.SelectOfType<T>().ToArray();
				
				_itemsByType.Add(typeof(T), list);
			}

			return new ReadOnlyCollection<T>((T[])list);
		}
	}
}
