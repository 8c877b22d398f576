/*
 * Steps a GUIList's selection by delta on each Next call, optionally wrapping, and exposes the
 * current index, the count and whether a further step fits. It raises data-changed whenever the
 * list contents or the selection change, so bound receivers refresh.
 */
using Vellatix.Binding;
using Vellatix.Collections;
using System;
using UnityEngine;
namespace Vellatix {
  public class GUIListSelectNext : DataSource {
    public GUIList list;
    public int delta = 1;
    public bool loop = true;
    public int currentIndex
    {
      get
      {
        GUIListItem guiListItem = this.list.selectedListItem;
        // Returns -1 when nothing is selected.
        return guiListItem != null ? guiListItem.index : -1;
      }
    }

    public int count
    {
      get
      {
        return this.list.currentListItems.Count;
      }
    }

    public bool hasNext
    {
      get
      {
        // Ignores loop, so it reports false at the ends even when Next would wrap.
        int index = this.currentIndex + this.delta;
        return index >= 0 && index < this.count;
      }
    }

    public void Next()
    {
      SelectionCollection<GUIListItem> currentListItems = this.list.currentListItems;
      if ( !currentListItems.Any() )
      {
        Debug.Log( "No elements in list", this.list);
      }
      else
      {
        if ( !this.list.hasSelectedItem)
        {
          // With no selection, Next picks the first item instead of stepping.
          this.list.selectedListItem = currentListItems.First();
        }
        else
        {
          int index = this.currentIndex + this.delta;
          if ( this.loop )
            index = currentListItems.NormalizeIndex( index);
          else if ( index < 0 || index >= currentListItems.Count )
            return;
          this.SetIndex( index);
        }
      }
    }

    private void SetIndex( int index)
    {
      SelectionCollection<GUIListItem> currentListItems = this.list.currentListItems;
      if (currentListItems.Count <= 0 )
        return;
      // Changing selectedListItem fires selectionChanged, which the handlers set up in OnEnable
      // turn into data-changed.
      this.list.selectedListItem = currentListItems[ index];
    }

    private void OnEnable()
    {
      this.list.listChanged += new Action(this.OnDataChanged);
      this.list.selectionChanged += new Action(this.OnDataChanged);
    }

    private void OnDisable()
    {
      this.list.listChanged -= new Action(this.OnDataChanged);
      this.list.selectionChanged -= new Action(this.OnDataChanged);
    }
  }
}
