/*
 * Lays list items out in lines that wrap at an optional length, and aligns the whole block and
 * each line by a pivot. Each item's measured bounds, padded by space, feed CreateLines, which
 * groups the items into lines. The total size of those lines gives the block's start corner, and
 * each line is shifted so shorter lines follow the same pivot. Items are then placed from their
 * top-left corner, moving right along a row or down a column.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Vellatix.NGUI {
  public class GUIListNGUIGrid : GUIList
  {
    public Vector2 space;
    public bool getLimitFromWidget;
    public GUIListNGUIGrid.Arrangement arrangement;
    public Pivot2D gridPivot;

    protected override void UpdateElementsPosition(UnityEngine.Transform[] list)
    {
      // Empty input returns early, because the Max and Sum calls below need at least one line.
      if ( list.Length == 0 )
        return;
      bool isHoriz = this.arrangement == GUIListNGUIGrid.Arrangement.Horizontal;
      // A limit of zero means no wrapping, so all items form one line.
      float lineLimit = this.GetLineLimit( isHoriz);
      GUIListNGUIGrid.ElementBounds[] bounds = list.SelectArray( t => this.CreateElementBounds( t));
      GUIListNGUIGrid.LineData[] lines = GUIListNGUIGrid.CreateLines( bounds, isHoriz, lineLimit).ToArray();
      Vector2 pivotOffset = Pivot2DUtils.GetPivotOffset(this.gridPivot);
      Vector2 size = Vector2.zero;
      if ( isHoriz )
      {
        // For rows, width is the widest row and height is the sum of row heights; columns swap the
        // two.
        size.x = lines.Max( e => e.size.x);
        size.y = lines.Sum( e => e.size.y);
      }
      else
      {
        size.x = lines.Sum( e => e.size.x);
        size.y = lines.Max( e => e.size.y);
      }
      // Top-left corner of the block relative to this transform, chosen by the pivot.
      Vector2 blockStart = GUIListNGUIGrid.CreateStartOffset(size, pivotOffset);
      Vector2 lineCursor = Vector2.zero;
      foreach ( GUIListNGUIGrid.LineData lineData in lines )
      {
        Vector2 lineSize = lineData.size;
        Vector2 lineSlack = Vector2.zero;
        if ( isHoriz )
          lineSlack.x = size.x - lineSize.x;
        else
          lineSlack.y = size.y - lineSize.y;
        Vector2 lineShift = GUIListNGUIGrid.CreateStartOffset( lineSlack, pivotOffset);
        Vector2 itemCursor = Vector2.zero;
        foreach ( GUIListNGUIGrid.ElementBounds elementBounds in lineData.elements )
        {
          Vector2 itemSize = elementBounds.size;
          Vector2 center = elementBounds.center;
          UnityEngine.Transform transform = elementBounds.transform;
          // Offset from the item's local position to its own top-left corner; subtracting it puts
          // that corner at the cursor.
          Vector2 cornerOffset = center - new Vector2( itemSize.x * 0.5f, -itemSize.y * 0.5f);
          // Position is block corner minus line shift, plus line cursor and item cursor, minus the
          // item's corner offset.
          Vector2 position = blockStart - lineShift + lineCursor + itemCursor - cornerOffset;
          if ( isHoriz )
            itemCursor.x += itemSize.x;
          else
            itemCursor.y -= itemSize.y;
          transform.localPosition = (Vector3) position;
        }
        if ( isHoriz )
        {
          lineCursor.x = 0.0f;
          lineCursor.y -= lineSize.y;
        }
        else
        {
          lineCursor.x += lineSize.x;
          lineCursor.y = 0.0f;
        }
      }
    }

    private float GetLineLimit( bool isHorizontal)
    {
      if ( !this.getLimitFromWidget )
        return 0.0f;
      UIWidget component = this.GetComponent<UIWidget>();
      if ( component == null )
        return 0.0f;
      // Horizontal lines wrap at the widget's width, vertical ones at its height.
      return !isHorizontal ? component.height : component.width;
    }

    private static Vector2 CreateStartOffset( Vector2 size, Vector2 pivotOffset)
    {
      Vector2 offset = Vector2.zero;
      // On x, pivot 0 keeps the corner at 0 and pivot 1 moves it left by the full width; on y,
      // pivot 0 raises it by the full height. Size (300, 200) at pivot (0.5, 0.5) gives (-150,
      // 100).
      offset.x = Mathf.Lerp( 0.0f, -size.x, pivotOffset.x);
      offset.y = Mathf.Lerp( size.y, 0.0f, pivotOffset.y);
      return offset;
    }

    private GUIListNGUIGrid.ElementBounds CreateElementBounds( UnityEngine.Transform target)
    {
      Bounds elementBounds = GUIListNGUIGrid.GetElementBounds( target, this.transform);
      // Padding adds to both axes, so a 100 by 50 item with space (10, 5) takes 110 by 55.
      elementBounds.size += (Vector3) this.space;
      // Center is stored relative to the item's own position, so it stays valid once the item is
      // moved.
      return new GUIListNGUIGrid.ElementBounds() { transform = target, center = (Vector2) (elementBounds.center - target.localPosition), size = (Vector2) elementBounds.size};
    }

    private static IEnumerable<GUIListNGUIGrid.LineData> CreateLines( IEnumerable<GUIListNGUIGrid.ElementBounds> elementBounds, bool isHorizontal, float lineLimit)
    {
      bool hasLimit = lineLimit > 0.0f;
      GUIListNGUIGrid.LineData currentLine = new GUIListNGUIGrid.LineData();
      float currentLength = 0.0f;
      bool hasAnyLine = false;
      foreach ( GUIListNGUIGrid.ElementBounds element in elementBounds )
      {
        Vector2 size = element.size;
        float length = !isHorizontal ? size.y : size.x;
        // The first item never starts a new line, even if it alone exceeds the limit. With limit
        // 250 and widths 100, 100 and 100, the items form a line of two and a line of one.
        if ( hasAnyLine && hasLimit && (double) currentLength + (double) length > (double) lineLimit )
        {
          currentLength = 0.0f;
          yield return currentLine;
          currentLine = new GUIListNGUIGrid.LineData();
        }
        currentLength += length;
        currentLine.elements.Add( element);
        if ( isHorizontal )
        {
          currentLine.size.x += size.x;
          currentLine.size.y = Mathf.Max( currentLine.size.y, size.y);
        }
        else
        {
          currentLine.size.x = Mathf.Max( currentLine.size.x, size.x);
          currentLine.size.y += size.y;
        }
        hasAnyLine = true;
      }
      // Yields the last, unfinished line.
      if ( currentLine.elements.Any() )
        yield return currentLine;
    }

    private static Bounds GetElementBounds( UnityEngine.Transform transform, UnityEngine.Transform parent)
    {
      UIWidget component = transform.GetComponent<UIWidget>();
      // A UIWidget measures itself, while other objects use the combined bounds of the widgets
      // under them, both relative to the grid.
      return component == null ? NGUIMath.CalculateRelativeWidgetBounds( parent, transform) : component.CalculateBounds( parent);
    }

    private class ElementBounds
    {
      public UnityEngine.Transform transform;
      public Vector2 size;
      public Vector2 center;
    }

    private class LineData
    {
      public Vector2 size;
      public List<GUIListNGUIGrid.ElementBounds> elements = new List<GUIListNGUIGrid.ElementBounds>();
    }

    public enum Arrangement
    {
      Horizontal,
      Vertical,
    }
  }
}
