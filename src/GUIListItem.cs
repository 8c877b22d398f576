/*
 * View for one data object inside a GUIList. The list sets list and item, calls Show to display
 * the views and push the data, and calls Hide and ClearItem when the item leaves. It also calls
 * UpdateSelection on selection changes and OnReposition after layout. sourceEnabled is false from
 * SetItem or Hide until UpdateItem completes.
 */
using System;
using UnityEngine;

namespace Vellatix
{
    public class GUIListItem : GUIGroupViews
    {
        public event Action reposition;
        public event Action updateSelection;
        public event Action itemSelected;
        public event Action itemUnselected;
        public event Action itemUpdated;
        
        [HideInInspector]
        public GUIList list;
        
        private object _item;
        private bool _updated;

        public override bool sourceEnabled
        {
            get { return _updated; }
        }

        public GUIListItemInfo info { get; private set; }
        public int index { get; set; }

        public object item
        {
            get { return _item; }
            set { SetItem(value); }
        }

        /// <summary>
        /// Reads the owning list, so list must be set before this is used.
        /// </summary>
        public bool selected
        {
            get { return list.selectedListItem == this; }
        }

        protected override void Init()
        {
            info = this.GetDBItem<GUIListItemInfo>();
        }

        /// <summary>
        /// Marks the item as not updated until Show or UpdateItem pushes it to the views.
        /// </summary>
        public void SetItem(object value)
        {
            _item = value;
            _updated = false;
            OnBehaviourUpdated();
        }
        
        public void Show()
        {
            SendMessageToViews(v => v.Show());
            UpdateItem();
        }

        public void Hide()
        {
            _updated = false;
            SendMessageToViews(v => v.Hide());
        }

        public void OnReposition()
        {
            reposition.SafeInvoke();
        }

        public T GetItem<T>()
        {
            return (T) item;
        }

        /// <summary>
        /// Runs the legacy hook, sets the flag, passes the item only to GUIItemView components on
        /// this same GameObject, then raises itemUpdated.
        /// </summary>
        public void UpdateItem()
        {
            OnUpdateItem();
            _updated = true;
            OnBehaviourUpdated();
            this.SendMessageToViews<GUIItemView>( v =>
            {
                if (v.gameObject == gameObject)
                {
                    v.SetItem(item);
                }
            });
            itemUpdated.SafeInvoke();
        }

        public void ClearItem()
        {
            this.SendMessageToViews<GUIItemView>(v =>
            {
                if (v.gameObject == gameObject)
                {
                    v.ClearItem();
                }
            });
        }

        [Obsolete("This is legacy method. Use GUIItemView for custom list items actions")]
        protected virtual void OnUpdateItem()
        {
            
        }

        /// <summary>
        /// Called for both the old and the new view on a selection change; exactly one of
        /// itemSelected or itemUnselected fires.
        /// </summary>
        public void UpdateSelection()
        {
            OnUpdateSelection();
            updateSelection.SafeInvoke();

            if (selected)
            {
                itemSelected.SafeInvoke();
            }
            else
            {
                itemUnselected.SafeInvoke();
            }
            OnBehaviourUpdated();
        }

        protected virtual void OnUpdateSelection()
        {
        }

        /// <summary>
        /// Same rule as the list: this does nothing when the item is already selected, unless
        /// canReselect is set.
        /// </summary>
        public void Select()
        {
            if (list.selectedListItem != this || list.canReselect)
            {
                list.selectedListItem = this;
            }
        }
    }
}
