/*
 * Lists every DB item whose type converts to the configured type, sorted by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Vellatix
{
	public class GUIViewDBItems : GUIView
	{
		[SerializeField, SerializedType(typeof(DBItem))] private string _itemTypeName;

		private List<DBItem> _items;

		public List<DBItem> items { get { return _items; }}
        public DBItem firstItem { get { return _items.FirstOrDefault(); } }
        public DBItem lastItem { get { return _items.LastOrDefault(); } }

		


        protected override void OnShow()
		{
			// Built once on the first show and reused afterwards, so items added to the DB later
			// are not picked up.
			if(_items == null)
			{
				var itemType = ReflectionUtils.DeserializeType(_itemTypeName);
				_items = DB.GetItems()
						.Where(i => ReflectionUtils.CanConvert(i.GetType(), itemType))
						.ToList();
				_items.Sort(i => i.name);
			}
		}
	}
}
