/*
 * Scrolls a UIScrollView to the list item whose item matches the bound selected-item property. Its
 * negated local position goes to NGUIUtils.SetPanelFocus, with usePivot, and with borders when the
 * scroll view restricts within its panel.
 */
using Vellatix.NGUI;
using Vellatix.Dirt;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.NGUI
{
  public class GUIViewListFocusHelper : GUIView
  {
    public PropertyDelegate selectedItemProperty;
    public bool usePivot;
    private GUIList _list;
    private UIScrollView _scrollView;

    public bool useBorders
    {
      get
      {
        return this._scrollView.restrictWithinPanel;
      }
    }

    private void Awake()
    {
      this._scrollView = this.GetComponent<UIScrollView>();
      this._list = this.GetComponentInChildren<GUIList>();
      this.selectedItemProperty.Initialize<object>();
    }

    public void ResetFocusImmediate()
    {
      this.SetFocusOnSelectedListItem(true);
    }

    public void ResetFocus()
    {
      this.SetFocusOnSelectedListItem(false);
    }

    private void SetFocusOnSelectedListItem(bool immediate)
    {
      object obj = this.selectedItemProperty.Get<object>();
      // The first item equal to the property value by == is used; when none matches, the view
      // stays where it is.
      GUIListItem guiListItem = LinqReplacement.FirstOrDefault(this._list.currentListItems, i => i.item == obj);
      if (guiListItem == null)
        return;
      Vector3 target = -guiListItem.transform.localPosition;
      NGUIUtils.SetPanelFocus(this._scrollView, immediate, target, this.useBorders, this.usePivot);
    }
  }
}
