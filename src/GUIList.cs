/*
 * Keeps a row of pooled item views in step with a list of data objects and tracks one selected
 * view. Awake or the first update builds one local pool per prefab info. SetItems, AddItems,
 * RemoveItems and Clear all rebuild the full item list and pass it to UpdateItems. UpdateItems
 * keeps elements whose data still matches by Equals, frees the views of dropped items, and creates
 * views for new items. It then reorders, shows, lays out and notifies. Selection always goes
 * through SetSelectedListItem, which refreshes the old and new views and raises the selection
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Collections;
using Vellatix.Pooling.Private;
using UnityEngine;

namespace Vellatix
{
    public abstract class GUIList : MonoBehaviour, IDataSource, IDebuggable
    {
        public DebugSettings debugSettings;
        /// <summary>
        /// Prefab infos the list can use. CheckInit drops null entries, and FindSource takes the
        /// first entry that matches, so the order here decides which prefab an item gets.
        /// </summary>
        [NotNullField, NotEmptyFiled] 
        public GUIListItemInfo[] sourceListItems;
        public event Action selectionChanged;
        public event Action listChanged;
        public event Action listReposition;

        /// <summary>
        /// When true, assigning the view that is already selected runs the full selection path
        /// again and raises the events even if the selected data is unchanged.
        /// </summary>
        public bool canReselect;
        
        /// <summary>
        /// Each of these is invoked with the newly selected data object, next to selectionChanged.
        /// </summary>
        [SerializeField, MessageDelegateSettings(1)]
        private MessageDelegate[] _selectionChangedMessages;

        private GUIListItem _selectedListItem;
        /// <summary>
        /// Elements in display order; after an update, element i holds data item i of that update.
        /// An element has no view when no source matched its item.
        /// </summary>
        protected readonly List<ElementData> elements = new List<ElementData>();
        
        public bool sourceEnabled { get { return true; } }
        public DataEventReceivers receivers { get { return _receivers; } }
        DebugSettings IDebuggable.debugSettings { get { return debugSettings; } }

        private readonly DataEventReceivers _receivers = new DataEventReceivers();

        /// <summary>
        /// One local pool per prefab info, built in CheckInit; CreateElementData uses it when
        /// GUIListModule has no shared pool for that info.
        /// </summary>
        private readonly Dictionary<GUIListItemInfo, Pool> _pools = new Dictionary<GUIListItemInfo, Pool>();
        /// <summary>
        /// Views released during UpdateItems. CreateElementData takes from here before cloning, and
        /// whatever is left is recycled at the end of the same update.
        /// </summary>
        private readonly List<GUIListItem> _freeListItems = new List<GUIListItem>();
        /// <summary>
        /// Cache from runtime item type to prefab info. An unmatched type is stored too, so it is
        /// not searched again.
        /// </summary>
        private readonly Dictionary<Type, GUIListItemInfo> _typeView = new Dictionary<Type, GUIListItemInfo>();
        private bool _isInit;


        public GUIListItem selectedListItem { get { return _selectedListItem; } set { SetSelectedListItem(value); } }

        public SelectionCollection<GUIListItem> currentListItems
        {
            get { return elements.ToSelectionCollection(e => e.listItem); }
        }

        public int elementCount
        {
            get { return elements.Count; }
        }

        public object selectedItem
        {
            get { return selectedListItem != null ? selectedListItem.item : null; }
            set { SetSelectedItem(value); }
        }
        public int selectedItemIndex
        {
            get { return selectedListItem != null ? selectedListItem.index : -1; }
            // The element at the given index is passed as the new selection, so an index outside
            // the list gives the default view and clears the selection.
            set { SetSelectedListItem(currentListItems.ElementAtOrDefault(value)); }
        }

        public bool hasSelectedItem
        {
            get { return selectedListItem != null; }
        }
        public SelectionCollection<object> currentElements
        {
            get { return elements.ToSelectionCollection(e => e.item); }
        }

        private void Awake()
        {
            CheckInit();
        }

        /// <summary>
        /// Runs once, from Awake or from the first UpdateItems, whichever comes first, so items can
        /// be set before Awake.
        /// </summary>
        private void CheckInit()
        {
            if (_isInit) return;
            
            // Drops null entries so the later loops over sourceListItems need no null checks; an
            // empty result is logged, but initialization still goes on.
            sourceListItems = sourceListItems.Where(i => i != null).ToArray();
            
            if (sourceListItems.Length == 0)
            {
                this.LogError("No view sources for " + name);
            }

            _pools.Clear();
            foreach (var prefabInfo in sourceListItems)
            {
                var prefab = DBUtils.LoadPrefab(prefabInfo);
                var pool = Pool.CreateLocalPool(prefab);
                pool.transform.ResetPRS(transform);
                pool.gameObject.ChangeActive(false);
                _pools.Add(prefabInfo, pool);
            }

            // Subclass hook; it runs after the pools exist and before _isInit is set.
            Initialization();

            _isInit = true;
        }

        protected virtual void Initialization()
        {
        }

        /// <summary>
        /// Assigning the same view again without canReselect only logs a warning. Otherwise both
        /// the old and the new view refresh their selection state, and OnSelectItemChanged runs.
        /// The events, messages and receivers are notified only when the selected data object
        /// changed or canReselect is set.
        /// </summary>
        private void SetSelectedListItem(GUIListItem lisItem)
        {
            if (_selectedListItem == lisItem && !canReselect)
            {
                this.LogWarning("Can't reselect " + selectedItem);
                return;
            }
            
            var oldItem = _selectedListItem;
            // Read before the field changes, because selectedItem reads through _selectedListItem.
            var oldSelectedItem = selectedItem;
            _selectedListItem = lisItem;
            
            if (oldItem != null)
            {
                oldItem.UpdateSelection();
            }

            if (lisItem != null)
            {
                lisItem.UpdateSelection();
            }
            OnSelectItemChanged();
            
            if (oldSelectedItem == selectedItem && !canReselect) return;
            
            this.Log("New item selected: " + selectedItem);
            selectionChanged.SafeInvoke();
            _selectionChangedMessages.Invoke(selectedItem);
            this.UpdateReceivers();
        }

        /// <summary>
        /// Finds the view for a data object by Equals. Null clears the selection; a non-null item
        /// with no element only logs a warning and keeps the current selection.
        /// </summary>
        private void SetSelectedItem(object item)
        {
            var element = GetElementData(item);
            
            if (element == null && item != null)
            {
                this.LogWarningFormat("No list item for: {0} in elements {1}", item, elements.PrintAll(e => e.item));
                return;
            }
            
            SetSelectedListItem(element == null ? null : element.listItem);
        }

        /// <summary>
        /// Linear search that returns the first element whose item Equals the argument.
        /// </summary>
        protected ElementData GetElementData(object item)
        {
            return elements.FirstOrDefault(e => Equals(e.item, item));
        }

        /// <summary>
        /// Before the new list is applied, the selection is cleared if its data is absent from the
        /// new items (Contains compares with Equals).
        /// </summary>
        private void UpdateSelectedElement(UpdateListData data)
        {
            if (selectedItem == null || data.list.Contains(selectedItem)) return;
            SetSelectedListItem(null);
        }

        protected virtual void OnSelectItemChanged()
        {
        }
        
        /// <summary>
        /// The subclass lays out the element transforms first, then each view and the reposition
        /// listeners are told.
        /// </summary>
        public void UpdateElementsPosition()
        {
            UpdateElementsPosition(elements);
            for (int i = 0; i < elements.Count; i++)
            {
                var element = elements[i];
                if (element.listItem != null)
                {
                    element.listItem.OnReposition();
                }
            }
            
            listReposition.SafeInvoke();
        }
        
        /// <summary>
        /// Subclass layout; it receives the transforms of the elements that have one, in display
        /// order.
        /// </summary>
        protected abstract void UpdateElementsPosition(Transform[] list);

        protected virtual void UpdateElementsPosition(IList<ElementData> elements)
        {
            // Elements with no view have no transform and are left out, so the array can be
            // shorter than elementCount.
            UpdateElementsPosition(elements.SelectNotNull(e => e.transform).ToArray());
        }

        public void SetItems(IEnumerable items)
        {
            var data = new UpdateListData(items);
            UpdateItems(data);
        }

        /// <summary>
        /// Appends by rebuilding the whole list, with the current items followed by the new ones.
        /// </summary>
        public void AddItems(IEnumerable items)
        {
            var elementsList = new List<object>();
            elementsList.AddRange(elements.Select(e => e.item));
            elementsList.AddRange(items.Cast<object>());
            SetItems(elementsList);
        }

        /// <summary>
        /// Removes every occurrence of each given item, matched with Equals through List.Contains,
        /// then rebuilds the list.
        /// </summary>
        public void RemoveItems(IEnumerable items)
        {
            var itemsList = new List<object>();
            var removeList = new List<object>(items.Cast<object>());
            
            itemsList.AddRange(elements.Select(e => e.item));
            itemsList.RemoveAll(i => removeList.Contains(i));
            
            SetItems(itemsList);

        }

        /// <summary>
        /// An empty array releases every view and clears the selection through
        /// UpdateSelectedElement.
        /// </summary>
        public void Clear()
        {
            SetItems(new object[0]);
        }

        /// <summary>
        /// The order of steps matters. The selection is dropped first if its data leaves. Views of
        /// removed items go to _freeListItems before new elements are created, so they can be
        /// reused. Leftover free views are recycled only after every new item took its view.
        /// Example: elements [A,B] and new data [B,C]: A's view is hidden, cleared and freed; B
        /// keeps its element at index 0; C gets A's view if the info matches, takes index 1, and is
        /// the only one shown.
        /// </summary>
        protected void UpdateItems(UpdateListData data)
        {
            CheckInit();
            
            // Compared after layout; if the selection changed during the update, both views
            // refresh their selection state once more.
            var oldSelectedItem = selectedListItem;
            var items = data.list;
            UpdateSelectedElement(data);
            var generatedElements = new ElementData[items.Length];
            var newElements = new List<ElementData>();

            for (int i = 0; i < elements.Count; i++)
            {
                var element = elements[i];
                if (element.listItem != null && !items.Contains(element.item))
                {
                    element.listItem.Hide();
                    element.listItem.ClearItem();
                    _freeListItems.Add(element.listItem);
                }
            }

            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                // An existing element whose item Equals the new data is kept with its view;
                // otherwise a new element and view are created.
                var element = elements.FirstOrDefault(e => Equals(e.item, item)) ?? CreateElementData(item);
                if (!elements.Contains(element))
                {
                    newElements.Add(element);
                }
                RefreshElementData(element, i);
                generatedElements[i] = element;
            }

            // The elements list now follows the order of the new data.
            elements.SetItems(generatedElements);

            if (debugSettings.log)
            {
                this.Log("List updated: " + elements.PrintAll(e => e.item));
            }
            
            // Free views that no new item claimed go back to their pool here.
            foreach (var item in _freeListItems.SelectNotNull()) item.Recycle();
            _freeListItems.Clear();


            // Only newly created elements are shown; kept elements keep their visible views.
            for (int i = 0; i < newElements.Count; i++)
            {
                var c = newElements[i];
                if (c.listItem != null)
                {
                    c.listItem.Show();
                }
            }
            
            OnUpdateItems(data);
            UpdateElementsPosition();
            
            if (selectedListItem != oldSelectedItem)
            {
                if (oldSelectedItem != null)
                {
                    oldSelectedItem.UpdateSelection();
                }

                if (selectedListItem != null)
                {
                    selectedListItem.UpdateSelection();
                }
            }
            
            listChanged.SafeInvoke();
            this.UpdateReceivers();
        }
        
        protected virtual void OnUpdateItems(UpdateListData data)
        {
        }

        /// <summary>
        /// Takes one snapshot of the incoming sequence as an array, so the sequence is enumerated
        /// once and can be indexed.
        /// </summary>
        protected class UpdateListData
        {
            public readonly object[] list;

            public UpdateListData(IEnumerable list)
            {
                this.list = list.Cast<object>().ToArray();
            }
        }

        /// <summary>
        /// Pairs one data object with its view. The item never changes, while the view and
        /// transform stay null when no source matched.
        /// </summary>
        protected class ElementData
        {
            public Transform transform;
            public GUIListItem listItem;
            public int index;
            public readonly object item;

            public ElementData(object item)
            {
                this.item = item;
            }
        }

        /// <summary>
        /// A view comes first from a freed view with the same info, then from GUIListModule's
        /// shared pool, then from this list's local pool. A null or unmatched item gets an element
        /// with no view.
        /// </summary>
        private ElementData CreateElementData(object item)
        {
            var result = new ElementData(item);
            var listItemInfo = GetSource(item);
            
            if (listItemInfo == null)
            {
                this.LogWarningFormat("No source for \"{0}\"", item);
                return result;
            }

            var poolManagerPool = GUIListModule.GetPool(listItemInfo);
            var pool = _pools.GetValue(listItemInfo);
            
            var freeItem = _freeListItems.FirstOrDefault(i => i.info == listItemInfo);

            if (freeItem != null)
            {
                _freeListItems.Remove(freeItem);
            }
            else if (poolManagerPool != null)
            {
                freeItem = poolManagerPool.PoolClone<GUIListItem>();
            }
            else
            {
                freeItem = pool.PoolClone<GUIListItem>();
            }

            freeItem.transform.ResetPRS(transform);

            // The view gets its owning list and data; setting item marks the view as not updated
            // until Show pushes the data.
            freeItem.list = this;
            freeItem.item = item;
            result.listItem = freeItem;
            result.transform = freeItem.transform;

            return result;
        }

        /// <summary>
        /// Keeps the element index and the view index equal, since selectedItemIndex reads the
        /// view's index.
        /// </summary>
        private void RefreshElementData(ElementData element, int index)
        {
            element.index = index;
            var listItem = element.listItem;
            if (listItem != null)
            {
                listItem.index = index;
            }
        }

        /// <summary>
        /// The lookup is per runtime type, not per instance; a null item has no source.
        /// </summary>
        private GUIListItemInfo GetSource(object item)
        {
            if (item == null) return null;
            
            var type = item.GetType();
            GUIListItemInfo listItemInfo;
            
            if (!_typeView.TryGetValue(type, out listItemInfo))
            {
                listItemInfo = FindSource(type);
                _typeView.Add(type, listItemInfo);
            }

            return listItemInfo;
        }

        /// <summary>
        /// Returns the first source, in sourceListItems order, whose item type the data type can
        /// convert to; later sources are not checked once one matches.
        /// </summary>
        private GUIListItemInfo FindSource(Type itemType)
        {
            foreach (var listItemInfo in sourceListItems)
            {
                var type = GUIListModule.GetListItemType(listItemInfo);
                if (itemType.CanConvert(type))
                {
                    return listItemInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Pushes each element's data into its views again without changing the list.
        /// </summary>
        public void UpdateViews()
        {
            for (int i = 0; i < elements.Count; i++)
            {
                var element = elements[i];
                if (element.listItem != null)
                {
                    element.listItem.UpdateItem();
                }
            }
        }

        /// <summary>
        /// On destruction, views for which IsAlive holds are hidden, cleared and recycled; the
        /// others are skipped.
        /// </summary>
        protected void OnDestroy()
        {
            foreach (var element in elements)
            {
                var listItem = element.listItem;
                if (listItem.IsAlive())
                {
                    listItem.Hide();
                    listItem.ClearItem();
                    listItem.Recycle();
                }
            }
        }
    }
}
