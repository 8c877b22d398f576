/*
 * Keeps a list's selection and a bound property in step and scrolls the panel to the selected
 * item. On show, and after each list change when resetFocusOnListChanged is set, the property's
 * value is pushed into the list and the panel jumps to it. When the list's selection changes, the
 * new item is written to the property and, with focusOnSelect, the panel moves to it without the
 * immediate flag.
 */
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.NGUI
{
  public class GUIViewSetListFocusOnFirstSelect : GUIView
  {
    public PropertyDelegate selectedItemProperty;
    public bool focusOnSelect;
    private GUIList _list;
    private UIPanel _panel;
    private UIScrollView _scrollView;
    public bool resetFocusOnListChanged = true;

    public bool useBorders
    {
      get
      {
        return this._scrollView.restrictWithinPanel;
      }
    }

    private void Awake()
    {
      this._panel = this.GetComponent<UIPanel>();
      this._scrollView = this.GetComponent<UIScrollView>();
      this._list = this.GetComponentInChildren<GUIList>();
      this.selectedItemProperty.Initialize<object>();
    }

    private void OnEnable()
    {
      // Awake has already found _list by the time OnEnable adds these handlers.
      this._list.listChanged += new System.Action(this.OnListChanged);
      this._list.selectionChanged += new System.Action(this.OnSelectionChanged);
    }

    private void OnDisable()
    {
      this._list.listChanged -= new System.Action(this.OnListChanged);
      this._list.selectionChanged -= new System.Action(this.OnSelectionChanged);
    }

    protected override void OnShow()
    {
      this.ResetSelection();
      this.ResetFocusImmediate();
    }

    public void ResetSelection()
    {
      object obj = this.selectedItemProperty.Get<object>();
      if (obj == this._list.selectedItem)
        return;
      this._list.selectedItem = obj;
    }

    public void ResetFocusImmediate()
    {
      this.SetFocusOnSelectedListItem(true);
    }

    public void ResetFocus()
    {
      this.SetFocusOnSelectedListItem(false);
    }

    private void OnListChanged()
    {
      if (!this.resetFocusOnListChanged)
        return;
      this._list.selectedItem = this.selectedItemProperty.Get<object>();
      this.ResetFocusImmediate();
    }

    private void OnSelectionChanged()
    {
      GUIListItem selectedListItem = this._list.selectedListItem;
      object obj = this.selectedItemProperty.Get<object>();
      // The property is only written when the list's item differs, and a cleared selection leaves
      // it unchanged.
      if (selectedListItem != null && selectedListItem.item != obj)
        this.selectedItemProperty.Set<object>(selectedListItem.item);
      if (!this.focusOnSelect)
        return;
      this.ResetFocus();
    }

    private void SetFocusOnSelectedListItem(bool immediate)
    {
      GUIListItem selectedListItem = this._list.selectedListItem;
      if (selectedListItem == null)
        return;
      Vector3 target = -selectedListItem.transform.localPosition;
      // Borders are applied whenever the scroll view restricts within its panel.
      NGUIUtils.SetPanelFocus(this._panel, immediate, target, this.useBorders);
    }
  }
}
