/*
 * Makes a grid list scroll endlessly by moving each item a whole list length forward or back as
 * the panel's clip offset moves. When the list changes, it snapshots the scroll view bounds, the
 * list's size, and each item's start position and start scroll. LateUpdate then compares the
 * current scroll with each snapshot every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Vellatix.NGUI {
  public class GUIListLoopScroll : MonoBehaviour
  {
    private List<GUIListLoopScroll.ElementData> _elements = new List<GUIListLoopScroll.ElementData>();
    private GUIListGrid _list;
    private UIPanel _panel;
    private UIScrollView _scrollView;
    private Bounds _bounds;
    private Vector2 _listSize;
    private Vector2 _scroll;

    private void Awake()
    {
      this._list = this.GetComponent<GUIListGrid>();
      this._panel = this.GetComponentInParent<UIPanel>();
      this._scrollView = this.GetComponentInParent<UIScrollView>();
    }

    private void OnEnable()
    {
      this._list.listChanged += new Action(this.OnListChanged);
    }

    private void OnDisable()
    {
      this._list.listChanged -= new Action(this.OnListChanged);
    }

    private void OnListChanged()
    {
      this._bounds = this._scrollView.bounds;
      // Read from the items' current positions, so it reflects the layout at the moment the list
      // changed.
      this._listSize = this.GetListSize();
      this._elements.Clear();
      foreach ( UnityEngine.Transform root in this._list.currentListItems.Select( i => i.transform))
      {
        Vector3 localPosition = root.localPosition;
        this._elements.Add( new GUIListLoopScroll.ElementData() { root = root, startPosition = localPosition, startScroll = GUIListLoopScroll.GetScroll( (Vector2) localPosition, (Vector2) this._bounds.center, this._listSize)});
      }
    }

    private void LateUpdate()
    {
      if ( this._elements.Count == 0 )
        return;
      Vector2 center = (Vector2) this._bounds.center;
      // Scroll is the clip offset in list lengths, measured from the bounds' minimum corner.
      this._scroll = GUIListLoopScroll.GetScroll( this._panel.clipOffset, center, this._listSize);
      foreach ( GUIListLoopScroll.ElementData elementData in this._elements )
      {
        Vector2 startScroll = elementData.startScroll;
        Vector2 scrollDelta = new Vector2( this._scroll.x - startScroll.x, this._scroll.y - startScroll.y);
        // Rounding the difference means an item jumps once it trails the view by more than half a
        // list length. With a list 500 wide, a start scroll of 0.2 and a current scroll of 0.8,
        // the difference 0.6 rounds to 1 and the item moves 500 to the right.
        float x = elementData.startPosition.x + this._listSize.x * Mathf.RoundToInt( scrollDelta.x);
        float y = elementData.startPosition.y + this._listSize.y * Mathf.RoundToInt( scrollDelta.y);
        // The z position is always set to zero.
        elementData.root.localPosition = new Vector3( x, y, 0.0f);
      }
    }

    private static Vector2 GetScroll( Vector2 offset, Vector2 center, Vector2 size)
    {
      // Minimum corner of a list-sized box centred on the scroll view bounds.
      Vector2 min = center - size * 0.5f;
      return new Vector2( (offset.x - min.x) / size.x, (offset.y - min.y) / size.y);
    }

    private Vector2 GetListSize()
    {
      LinkedList<Vector3> positions = this._list.currentListItems.Select( i => i.transform).Select( t => t.localPosition).ToLinkedList();
      if ( positions.Count == 0 )
        return Vector2.zero;
      // Each axis is the span of item positions plus one cell, so items at x 0, 100 and 200 with
      // cellWidth 100 give a width of 300.
      return new Vector2( positions.Max( p => p.x) - positions.Min( p => p.x) + this._list.cellWidth, positions.Max( p => p.y) - positions.Min( p => p.y) + this._list.cellHeight);
    }

    private class ElementData
    {
      public UnityEngine.Transform root;
      public Vector3 startPosition;
      public Vector2 startScroll;
    }
  }
}
