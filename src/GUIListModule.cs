/*
 * Static caches shared by every list: the resolved data type of each list item info, and shared
 * pools. Awake resolves the type of each info and fills a pool for each info whose poolCount is
 * positive. GUIList takes views from these pools before its own local ones.
 */
using System;
using System.Collections.Generic;
using Vellatix.Pooling.Private;
using UnityEngine;

namespace Vellatix
{
    public class GUIListModule : MonoBehaviour
    {
        private static readonly Dictionary<GUIListItemInfo, Type> _listItemsByType = new Dictionary<GUIListItemInfo, Type>();
        private static readonly Dictionary<GUIListItemInfo, Pool> _pools = new Dictionary<GUIListItemInfo, Pool>();

        private void Awake()
        {
            foreach (var itemInfo in DB.GetItems<GUIListItemInfo>())
            {
                GetListItemType(itemInfo);
                if (itemInfo.poolCount > 0)
                {
                    var prefab = DBUtils.LoadPrefab(itemInfo);
                    Pool pool = Pool.CreateLocalPool(prefab);
                    pool.transform.ResetPRS(transform);
                    pool.FillElements(itemInfo.poolCount, true);
                    _pools[itemInfo] = pool;
                }
            }
        }

        /// <summary>
        /// Loads fullTypeName once per info and caches the result, including a default value when
        /// loading fails.
        /// </summary>
        public static Type GetListItemType(GUIListItemInfo item)
        {
            Type type;
            if (!_listItemsByType.TryGetValue(item, out type))
            {
                type = ReflectionUtils.LoadTypeOrDefault(item.fullTypeName);
                _listItemsByType.Add(item, type);
            }
            
            return type;
        }

        /// <summary>
        /// Lists use their own local pool when no shared pool was built for the info.
        /// </summary>
        public static Pool GetPool(GUIListItemInfo itemInfo)
        {
            return _pools.GetValue(itemInfo);
        }
    }
}
