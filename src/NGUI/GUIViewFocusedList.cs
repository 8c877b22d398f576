/*
 * Makes a scrolling list grid select whatever item rests under the centre of its panel. On show,
 * the grid's selection is taken from the bound property and the panel jumps to it. Each frame
 * while idle, the first unselected item within half a cell of the clip offset is selected.
 * Selection changes are written back to the property and recentre the panel if the item is off
 * centre, and list changes can recentre it too.
 */
using Vellatix.Dirt;
using System;
using UnityEngine;

namespace Vellatix.NGUI
{
  public class GUIViewFocusedList : GUIView
  {
    public PropertyDelegate selectedItemProperty;
    public bool canSelectOnDragging;
    private GUIListGrid _list;
    private UIPanel _panel;
    private UIScrollView _scrollView;
    private SpringPanel _springPanel;
    private Vector3 _target;
    public bool resetFocusOnListChanged = true;
    /// <summary>
    /// This is compared against a squared distance, so 100 means 10 units from the spring target.
    /// </summary>
    public float movingStep = 100f;

    public bool moving
    {
      get
      {
        return !this.dragging && (this._springPanel.target - this.transform.localPosition).sqrMagnitude > this.movingStep;
      }
    }

    public bool dragging
    {
      get
      {
        return this._scrollView.isDragging;
      }
    }

    public bool canSelect
    {
      get
      {
        // Selection waits while the spring is still travelling, and while dragging unless
        // canSelectOnDragging is set.
        return (!this.dragging || this.canSelectOnDragging) && !this.moving;
      }
    }

    private void Awake()
    {
      this._panel = this.GetComponent<UIPanel>();
      this._scrollView = this.GetComponent<UIScrollView>();
      this._springPanel = GameObjectUtils.GetComponent<SpringPanel>(this.gameObject, true);
      this._list = this.GetComponentInChildren<GUIListGrid>();
      this.selectedItemProperty.Initialize<object>();
    }

    protected override void OnShow()
    {
      this.ResetSelection();
      this.ResetFocusImmediate();
    }

    public void ResetSelection()
    {
      object obj = this.selectedItemProperty.Get<object>();
      // Compared by reference, as both sides are object.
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

    private void OnEnable()
    {
      // Awake runs before OnEnable, so _list is already set when these handlers are added.
      this._list.listChanged += new Action(this.OnListChanged);
      this._list.selectionChanged += new Action(this.OnSelectionChanged);
    }

    private void OnDisable()
    {
      this._list.listChanged -= new Action(this.OnListChanged);
      this._list.selectionChanged -= new Action(this.OnSelectionChanged);
    }

    private void Update()
    {
      if (!this.showed || !this.canSelect)
        return;
      foreach (GUIListItem currentListItem in this._list.currentListItems)
      {
        if (!currentListItem.selected && this.IsListItemSelected(currentListItem))
        {
          currentListItem.Select();
          break;
        }
      }
    }

    private void OnListChanged()
    {
      if (!this.resetFocusOnListChanged)
        return;
      this.ResetFocusImmediate();
    }

    private void OnSelectionChanged()
    {
      GUIListItem selectedListItem = this._list.selectedListItem;
      if (selectedListItem == null)
        return;
      // A selection made elsewhere that is not already centred animates the panel to it.
      if (selectedListItem.selected && !this.IsListItemSelected(selectedListItem))
        this.ResetFocus();
      this.selectedItemProperty.Set<object>(selectedListItem.item);
    }

    private bool IsListItemSelected(GUIListItem listItem)
    {
      Vector2 distance = this.GetDistance(listItem);
      // An item counts as centred when it is within half a cell on both axes: cell width 200, item
      // x 350 and clip offset x 300 give 50 < 100.
      return (double) Math.Abs(distance.x) < (double) this._list.cellWidth * 0.5 && (double) Math.Abs(distance.y) < (double) this._list.cellHeight * 0.5;
    }

    private Vector2 GetDistance(GUIListItem listItem)
    {
      return (Vector2) listItem.transform.localPosition - this._panel.clipOffset;
    }

    private void SetFocusOnSelectedListItem(bool immediate)
    {
      GUIListItem selectedListItem = this._list.selectedListItem;
      if (selectedListItem == null)
        return;
      // Negating the item's position moves the panel so that item lands at its origin.
      Vector3 target = -selectedListItem.transform.localPosition;
      NGUIUtils.SetPanelFocus(this._panel, immediate, target, false);
    }
  }
}
