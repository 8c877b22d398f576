/*
 * DBLoader that reads its item list from serialized paths. Each path is either loaded through
 * Resources or, in links mode, matched to the item at the same index in items. Initialize builds a
 * map from item to path, reports progress, and logs per-type timings when debug logging is on.
 * LoadDBItems and GetDBItemAssetPath run Initialize on demand while progress is still zero, and
 * Clear resets that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix
{
    public class DBLoaderResources : DBLoader
    {
        [NonSerialized]
        private readonly Dictionary<DBItem, string> _items = new Dictionary<DBItem, string>();

		public bool linksMode;

		public DBItem[] items;
        public string[] paths;

		[NonSerialized]
		private float _initProgress;
		
		public override float initProgress
		{
			get
			{
				return _initProgress;
			}
		}

		private void CheckDBItems()
		{
			// Zero progress doubles as the not-initialized flag, and Clear sets it back to zero.
			if(_initProgress == 0)
			{
				Initialize(true);
			}
		}

		public override void Initialize(bool immediate)
		{
			Clear();

			bool log = debugSettings.log;

			float startTime = Time.realtimeSinceStartup;

			Dictionary<System.Type, float> loadTimers = new Dictionary<System.Type, float>();
			Dictionary<System.Type, int> loadCounters = new Dictionary<System.Type, int>();

			for (int i = 0; i < paths.Length; i++)
			{
				float time = Time.realtimeSinceStartup;
				
				string path = paths[i];
				// ElementAtOrDefault gives null when items is shorter than paths, and that entry
				// is then skipped with a warning.
				DBItem item = linksMode ? items.ElementAtOrDefault(i) : LoadAsset<DBItem>(path);
				if (item == null)
				{
					this.LogWarningFormat("No item for path \"{0}\"", path);
					continue;
				}
				
				if (_items.ContainsKey(item))
				{
					// The first path stays mapped to the item; the duplicate's path is only
					// reported.
					this.LogErrorFormat("Duplicate item\n{0}\n{1}", path, _items.GetValue(item));
				}
				else
				{
					_items.Add(item, path);
				}

				if (log)
				{
					System.Type type = item.GetType();
					loadTimers.AddOrSet(type, loadTimers.GetValue(type) + UnityDebugUtils.ElapsedMilliseconds(time));
					loadCounters.AddOrSet(type, loadCounters.GetValue(type) + 1);
				}
				
				// With 4 paths, progress runs 0, 0.25, 0.5 and 0.75 across the loop and only
				// reaches 1 after it.
				_initProgress = CalculateProgress(i, paths.Length);
			}

			_initProgress = 1f;
			
			if (log)
			{	
				this.LogFormat("DBLoaderResources init time: {0:0.00} ms", UnityDebugUtils.ElapsedMilliseconds(startTime));

				// Negating the time sorts the types from the slowest total load time to the
				// fastest.
				System.Type[] types = loadTimers.Keys.ToArraySorted(t => -loadTimers.GetValue(t));
				this.LogFormat("DBLoader init stats: {0}",
				               types.PrintAll(t => string.Format("Type {0} ({1}) load time: {2:0.00} ms", t.Name, loadCounters.GetValue(t), loadTimers.GetValue(t)), "\n"));
			}
		}
		
		private static float CalculateProgress(int current, int max)
		{
			return Mathf.InverseLerp(0f, max, current);
		}

        protected override AssetLoadRequest<T> CreateRequest<T>(string path, bool immediate)
        {
            return new ResourceLoadRequest<T>(path, immediate);
        }

		public override string GetDBItemAssetPath(DBItem item, string key)
        {
            CheckDBItems();
            
            return GetPath(item) + Separator + key;
        }

        protected string GetPath(DBItem item)
        {
        	return _items.GetValue(item);
        }

        public override DBItem[] LoadDBItems()
        {
            CheckDBItems();

            return _items.Keys.ToArray();
        }
		
		public override void Clear()
        {
            _initProgress = 0;
			_items.Clear();
        }
    }
}
