/*
 * Holds an arbitrary item for a view; setting it calls OnUpdateItem for a non-null item or OnClear
 * for null, then OnBehaviourUpdated, then raises itemChanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Vellatix
{
	public abstract class GUIItemView : GUIView
	{
		public event Action itemChanged;
		
		object _item;

		public object item
		{
			get
			{
				return _item;
			}
			set
			{
				SetItem(value);
			}
		}
		
		public T GetItem<T>()
		{
			// Direct cast: it throws if the item is of another type, or if it is null and T is a
			// value type.
			return (T)item;
		}

		public void SetItem(object value)
		{
			_item = value;
			UpdateItem();
			CommonUtils.SafeInvoke(itemChanged);
		}
		
		public override bool sourceEnabled
		{
			get
			{
				// The view counts as enabled only while it is shown and holds an item.
				return showed && item != null;
			}
		}

		public void UpdateItem()
		{
			if (_item != null)
			{
				OnUpdateItem();
			}
			else
			{
				OnClear();
			}

			OnBehaviourUpdated();
		}

		protected virtual void OnUpdateItem()
		{
		}
		
		protected override void OnRefresh()
		{
			// A refresh only updates; it does not call OnClear when the item is null.
			if (_item != null)
			{
				OnUpdateItem();
			}
		}

		public void ClearItem()
		{
			SetItem(null);
		}
		
		protected virtual void OnClear()
		{
		}
	}
}
