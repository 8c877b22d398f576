/*
 * Mirrors the sibling GUIList's selection as a view by keeping its own copy of the selected item
 * and index. It pushes selections into the list, listens to the list's change events, and calls
 * OnBehaviourUpdated when either value changes. On a list change it keeps the current item if it
 * is still present, and otherwise falls back to the default property. The index is saved to and
 * loaded from a Hash.
 */
using System;
using Vellatix.Collections;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt
{
	[RequireComponent(typeof(GUIList))]
	public class GUIViewListSelectedItem : GUIView
	{
		/// <summary> Выбранный элемент по умолчанию </summary>
		[SerializeField] private PropertyDelegate _defaultElementProperty;

		/// <summary> Менеджер списка </summary>
		private GUIList _list;

		/// <summary> Выбранный элемент </summary>
		private object _selectedItem;

		/// <summary> Индекс выбранного элемента </summary>
		private int _selectedItemIndex;

		/// <summary> Сбрасывать выбранный элемент при изменения списка?  </summary>
		/// <remarks> Если элемента с таким индексом нет, то выбирается элемент по умолчанию </remarks>
		public bool resetSelectionOnListChanged = true;

		/// <summary> Индекс сохранённого при загрузке элемента </summary>
		private int _savedItemIndex = -1;

		//----------------------------------
		// Properties
		//----------------------------------

		public object selectedItem
		{
			get { return _selectedItem; }
			set { SetSelected(value); }
		}

		public SelectionCollection<object> currentListElements
		{
			get { return _list.currentElements; }
		}

		public bool hasSelected
		{
			get { return _selectedItem != null; }
		}

		public object firstElement
		{
			get { return currentListElements.FirstOrDefault(); }
		}

		public bool firstSelected
		{
			get { return hasSelected && selectedItem == firstElement; }
		}

		public object lastElement
		{
			get { return currentListElements.LastOrDefault(); }
		}

		public bool lastSelected
		{
			get { return hasSelected && selectedItem == lastElement; }
		}

		public int selectedItemIndex
		{
			// Returns a one-based value: a stored index of 0 gives 1, and the -1 set on hide gives
			// 0.
			get { return _selectedItemIndex + 1; }
		}

		public object prevElement
		{
			// Looks up the neighbour by the stored index; an index outside the list yields the
			// default, null.
			get { return currentListElements.ElementAtOrDefault(_selectedItemIndex - 1); }
		}

		public object nextElement
		{
			get { return currentListElements.ElementAtOrDefault(_selectedItemIndex + 1); }
		}

	    public int itemsCount
	    {
	        get { return currentListElements.Count; }
	    }
		/// <summary> Сохранённый при загрузке элемент </summary>
		public object savedItem
		{
			get { return currentListElements.ElementAtOrDefault(_savedItemIndex); }
		}

		public object nearestElement
		{
			get
			{
				// Clamps the stored index into the current list, so an index left beyond the end
				// after a shrink still finds an element. For example, index 5 with 3 items returns
				// element 2. A negative index after hide gives null.
				return _selectedItemIndex >= 0
					? currentListElements.ElementAtOrDefault(Mathf.Clamp(_selectedItemIndex, 0, itemsCount - 1))
					: null;
			}
		}

		private void Awake()
		{
			_list = GetComponent<GUIList>();
			_defaultElementProperty.Initialize<object>();
		}

		protected void OnEnable()
		{
			_list.listChanged += OnListChanged;
			_list.selectionChanged += OnSelectionChanged;
		}

		protected void OnDisable()
		{
			_list.listChanged -= OnListChanged;
			_list.selectionChanged -= OnSelectionChanged;
		}

		private void OnListChanged()
		{
			// With reset turned off, list changes are ignored and the stored item may no longer be
			// in the list.
			if (!resetSelectionOnListChanged)
			{
				return;
			}

			var currentElements = _list.currentElements;
			var selected = _selectedItem;
			if (selected == null || !currentElements.Contains(_selectedItem))
			{
				selected = GetDefaultItem();
			}

			SetSelected(selected);
		}

		/// <summary>
		/// Pushes the item into the list only when it differs, then reads back the list's index, so
		/// the stored index is always whatever the list assigned. OnBehaviourUpdated fires when
		/// either the item or the index changed, for example when the same item now sits at another
		/// position. If assigning the list raises selectionChanged, OnSelectionChanged has already
		/// stored both values and nothing is updated twice.
		/// </summary>
		private void SetSelected(object item)
		{
			if (item != _list.selectedItem)
			{
				_list.selectedItem = item;
			}

			var index = _list.selectedItemIndex;
			if (item != _selectedItem || index != _selectedItemIndex)
			{
				_selectedItem = item;
				_selectedItemIndex = index;
				OnBehaviourUpdated();
			}
		}
        
		private void OnSelectionChanged()
		{
			var selectedItem = _list.selectedItem;
			// Only a different item counts here; the same item at a new index is not picked up by
			// this handler.
			if (_selectedItem != selectedItem)
			{
				_selectedItem = selectedItem;
				_selectedItemIndex = _list.selectedItemIndex;
				OnBehaviourUpdated();
			}
		}

		/// <summary> Сбросить выбранное к значению по умолчанию </summary>
		public void ResetSelected()
		{
			SetSelected(GetDefaultItem());
		}

		public object GetDefaultItem()
		{
			return _defaultElementProperty.Get<object>();
		}

		/// <summary> Сохранить данные </summary>
		public override void OnSaveData(Hash hash)
		{
			// Saving also copies the index into _savedItemIndex, so savedItem works without a
			// load.
			_savedItemIndex = _selectedItemIndex;
			hash.Set("savedIndex", (object) _savedItemIndex);
		}

		/// <summary> Загрузить данные </summary>
		public override void OnLoadData(Hash hash)
		{
			// When the key is missing the index loads as 0, the first element.
			_savedItemIndex = hash.GetInt32("savedIndex", 0);
		}

		/// <summary> Отображение отключено </summary>
		protected override void OnHide()
		{
			// Both indices drop to -1, so savedItem and nearestElement give null and
			// selectedItemIndex gives 0. _selectedItem itself is kept.
			_savedItemIndex = -1;
			_selectedItemIndex = -1;
		}
	}
}
