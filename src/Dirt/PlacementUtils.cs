/*
 * Computes the box a placed object is anchored to and moves the object against it. UpdateAnchor
 * calls GetAnchorPosition, which gets bounds through GetAnchorBounds and CalculateBounds.
 * CalculateBounds picks screen, clipped-panel, children, label, widget or plain object bounds.
 * SetPosition then carries the result from the source's parent space into the target's parent
 * space. The four static screen offsets are shared by every call and shrink the screen rectangle.
 */
using Vellatix.NGUI;
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
  public static class PlacementUtils
  {
    /// <summary>
    /// Screen margins in pixels, scaled per axis by screenOffsetScale in CalcualteScreenBounds.
    /// </summary>
    public static float screenLeftOffset;
    public static float screenRightOffset;
    public static float screenTopOffset;
    public static float screenBottomOffset;

    /// <summary>
    /// With pixelPerfect, 0.45 is added before rounding, so 2.1 becomes 3 rather than 2, while 2.04
    /// still becomes 2.
    /// </summary>
    public static int ToPixels(float value, bool pixelPerfect)
    {
      if (pixelPerfect)
        value += 0.45f;
      return Mathf.RoundToInt(value);
    }

    /// <summary>
    /// The order of checks matters. A forced screen or an unclipped panel wins, then a clipped
    /// panel, then the source's own children when target equals source. Last come the widget or
    /// plain object bounds relative to the source's parent, or to the source itself when it has no
    /// parent.
    /// </summary>
    public static Bounds CalculateBounds(PlacementUtils.PlacementData data)
    {
      bool self = data.self;
      UIPanel panel = data.panel;
      if (data.useScreen || panel != null && panel.clipping == UIDrawCall.Clipping.None)
        return PlacementUtils.CalcualteScreenBounds(data.target, data.screenOffsetScale);
      Transform source = data.source;
      UIWidget widget = data.widget;
      bool considerInactive = data.considerInactive;
      Transform relativeTo = source.parent;
      if (relativeTo == null)
        relativeTo = source;
      if (panel != null)
        return PlacementUtils.CalculatePanelBounds(panel, source, data.screenOffsetScale);
      if (self)
        return PlacementUtils.CalculateChildrenBounds(source, source, considerInactive);
      return widget != null ? PlacementUtils.CalculateWidgetBounds(widget, source, relativeTo, considerInactive) : PlacementUtils.CalculateObjectBounds(source, relativeTo, considerInactive);
    }

    public static Bounds CalculateChildrenBounds(
      Transform target,
      Transform relativeTo,
      bool considerInactive)
    {
      // The first counted child replaces the empty starting box, so the origin is not pulled into
      // the result; with no counted children, a zero box at the origin is returned.
      Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
      int childCount = target.childCount;
      int found = 0;
      for (int index = 0; index < childCount; ++index)
      {
        Transform child = target.GetChild(index);
        if (!considerInactive && !child.gameObject.activeInHierarchy)
          continue;
        Bounds b = PlacementUtils.CalculateObjectBounds(child, relativeTo, considerInactive);
        if (found == 0)
        {
          bounds = b;
          found = 1;
        }
        else
          bounds.Encapsulate(b);
      }
      return bounds;
    }

    private static Bounds CalculateObjectBounds(
      Transform transform,
      Transform relativeTo,
      bool considerInactive)
    {
      // Objects with a widget go through the widget path so labels get printed-size bounds;
      // anything else gets NGUI's combined widget bounds in relativeTo space.
      UIWidget component = transform.GetComponent<UIWidget>();
      if (component != null)
        return PlacementUtils.CalculateWidgetBounds(component, transform, relativeTo, considerInactive);
      return NGUIMath.CalculateRelativeWidgetBounds(relativeTo, transform, considerInactive, false);
    }

    private static Bounds CalculateWidgetBounds(
      UIWidget widget,
      Transform transform,
      Transform relativeTo,
      bool considerInactive)
    {
      UILabel uiLabel = widget as UILabel;
      if (uiLabel != null)
        return PlacementUtils.CalculateLabelBounds(uiLabel, transform, relativeTo, considerInactive);
      return NGUIMath.CalculateRelativeWidgetBounds(relativeTo, transform, considerInactive, false);
    }

    /// <summary>
    /// Shrinks the widget box to the printed text while keeping the pivot edge fixed. A 200-wide
    /// box centred at 0 with 120 printed and pivot x 0 leaves an extra 80, moves the centre by (0 -
    /// 0.5) * 80 = -40, and spans -100 to 20, keeping the left edge.
    /// </summary>
    private static Bounds CalculateLabelBounds(
      UILabel label,
      Transform transform,
      Transform relativeTo,
      bool considerInactive)
    {
      Bounds relativeWidgetBounds = NGUIMath.CalculateRelativeWidgetBounds(relativeTo, transform, considerInactive, false);
      Vector3 printedSize = (Vector3) label.printedSize;
      Vector3 extraSize = relativeWidgetBounds.size - printedSize;
      Vector2 pivotOffset = label.pivotOffset;
      Vector3 center = relativeWidgetBounds.center;
      center.x = center.x + (pivotOffset.x - 0.5f) * extraSize.x;
      center.y = center.y + (pivotOffset.y - 0.5f) * extraSize.y;
      relativeWidgetBounds.center = center;
      relativeWidgetBounds.size = printedSize;
      return relativeWidgetBounds;
    }

    /// <summary>
    /// Returns the screen rectangle minus the static margins, centred on the screen centre and
    /// scaled to UIRoot units by activeHeight / Screen.height. For example, a 1920-wide screen with
    /// left margin 100, scale 1 and a factor of 0.667 gives width 1213 and centre x 33.
    /// </summary>
    private static Bounds CalcualteScreenBounds(Transform transform, Vector2 screenOffsetScale)
    {
      UIRoot uiRoot = NGUITools.FindInParents<UIRoot>(transform);
      Rect screenRect = new Rect(0.0f, 0.0f, (float) Screen.width, (float) Screen.height);
      Vector3 size = new Vector3(screenRect.width, screenRect.height);
      Vector3 center = Vector3.zero;
      size.x -= (PlacementUtils.screenLeftOffset + PlacementUtils.screenRightOffset) * screenOffsetScale.x;
      size.y -= (PlacementUtils.screenBottomOffset + PlacementUtils.screenTopOffset) * screenOffsetScale.y;
      center.x += (PlacementUtils.screenLeftOffset - PlacementUtils.screenRightOffset) * 0.5f * screenOffsetScale.x;
      center.y += (PlacementUtils.screenBottomOffset - PlacementUtils.screenTopOffset) * 0.5f * screenOffsetScale.y;
      float factor = uiRoot != null ? (float) uiRoot.activeHeight / (float) Screen.height : 1f;
      return new Bounds(center * factor, size * factor);
    }

    /// <summary>
    /// A clipped panel returns the axis-aligned box around its world corners, expressed in the
    /// given transform's local space; the extremes start at the largest and most negative floats so
    /// the first corner sets both.
    /// </summary>
    private static Bounds CalculatePanelBounds(
      UIPanel panel,
      Transform transform,
      Vector2 screenOffsetScale)
    {
      if (panel.clipping == UIDrawCall.Clipping.None)
        return PlacementUtils.CalcualteScreenBounds(transform, screenOffsetScale);
      Matrix4x4 worldToLocalMatrix = transform.worldToLocalMatrix;
      Vector3[] worldCorners = panel.worldCorners;
      Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
      Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
      for (int index = 0; index < worldCorners.Length; ++index)
      {
        Vector3 corner = worldToLocalMatrix.MultiplyPoint3x4(worldCorners[index]);
        if (corner.x > max.x)
          max.x = corner.x;
        if (corner.y > max.y)
          max.y = corner.y;
        if (corner.z > max.z)
          max.z = corner.z;
        if (corner.x < min.x)
          min.x = corner.x;
        if (corner.y < min.y)
          min.y = corner.y;
        if (corner.z < min.z)
          min.z = corner.z;
      }
      Bounds bounds = new Bounds(min, Vector3.zero);
      bounds.Encapsulate(max);
      return bounds;
    }

    /// <summary>
    /// Leaves the object in place when no anchor type is set, or when it anchors to neither the
    /// screen nor a source transform.
    /// </summary>
    public static void UpdateAnchor(
      this IPlacementAnchor placementAnchor,
      PlacementUtils.PlacementData placementData)
    {
      if (placementAnchor.anchorType == Pivot2D.None || !placementAnchor.useScreenAnchor && placementAnchor.anchorSource == null)
        return;
      Vector3 anchorPosition = placementAnchor.GetAnchorPosition(placementData);
      placementAnchor.SetPosition(anchorPosition);
    }

    public static Vector3 GetAnchorPosition(
      this IPlacementAnchor placementAnchor,
      PlacementUtils.PlacementData placementData)
    {
      Bounds anchorBounds = PlacementUtils.GetAnchorBounds(placementAnchor, placementData);
      Rect rect = new Rect() { x = anchorBounds.min.x, y = anchorBounds.min.y, width = anchorBounds.size.x, height = anchorBounds.size.y };
      Vector2 selfPivot = placementAnchor.GetSelfPivot();
      Vector2 selfSize = placementAnchor.GetSelfSize();
      // Rotation flips the pivot's y and swaps both axes of pivot and size: pivot (0.2, 0.7) with
      // size (100, 40) becomes pivot (0.3, 0.2) with size (40, 100).
      if (placementAnchor.rotate)
      {
        selfPivot.y = -selfPivot.y + 1f;
        CommonUtils.Swap<float>(ref selfSize.x, ref selfSize.y);
        CommonUtils.Swap<float>(ref selfPivot.x, ref selfPivot.y);
      }
      Vector2 scaledSelfSize = Vector2.Scale(selfSize, placementAnchor.selfScale);
      Pivot2D anchorType = placementAnchor.anchorType;
      Vector2 pivotOffset = Pivot2DUtils.GetPivotOffset(anchorType);
      Vector3 position = Vector3.zero;
      // This term places the object just outside the chosen side. With self pivot 0.5 and width
      // 100, pivot offset 1 gives +50 past xMax so the left edge sits on xMax; offset 0 gives -50
      // from xMin, and 0.5 centres it.
      position.x += (selfPivot.x - (1f - pivotOffset.x)) * scaledSelfSize.x;
      position.y += (selfPivot.y - (1f - pivotOffset.y)) * scaledSelfSize.y;
      position.x += Mathf.Lerp(rect.xMin, rect.xMax, pivotOffset.x);
      position.y += Mathf.Lerp(rect.yMin, rect.yMax, pivotOffset.y);
      // relativeOffset is a fraction of the anchor rect's size and anchorDelta an absolute shift;
      // both are added after the pivot placement.
      Vector2 relativeOffset = placementAnchor.relativeOffset;
      position.x += rect.width * relativeOffset.x;
      position.y += rect.height * relativeOffset.y;
      Vector2 anchorDelta = placementAnchor.anchorDelta;
      position.x += anchorDelta.x;
      position.y += anchorDelta.y;
      return position;
    }

    /// <summary>
    /// Treats position as local to the source's parent (the anchor source, or the target itself
    /// when there is none). It converts the position through world space into the parent of
    /// anchorRelative or of the target, and keeps the target's own z.
    /// </summary>
    public static void SetPosition(this IPlacementAnchor placementAnchor, Vector3 position)
    {
      Transform anchorSource = placementAnchor.anchorSource;
      Transform target = placementAnchor.transform;
      Transform anchorRelative = placementAnchor.anchorRelative;
      bool pixelPerfect = placementAnchor.pixelPerfect;
      Transform source = anchorSource != null ? anchorSource : target;
      Transform sourceParent = source.parent;
      if (sourceParent != null)
        position = sourceParent.TransformPoint(position);
      Transform targetParent = anchorRelative != null ? anchorRelative.parent : target.parent;
      if (targetParent != null)
        position = targetParent.InverseTransformPoint(position);
      position.z = target.localPosition.z;
      // Pixel-perfect rounds to half units: 10.3 doubles to 20.6, rounds to 21 and halves to 10.5.
      if (pixelPerfect)
      {
        position.x = Mathf.Round(position.x * 2f) * 0.5f;
        position.y = Mathf.Round(position.y * 2f) * 0.5f;
      }
      target.localPosition = position;
    }

    private static Bounds GetAnchorBounds(
      IPlacementAnchor placementAnchor,
      PlacementUtils.PlacementData placementData)
    {
      // An object anchored to itself gets a zero box at the origin.
      if (placementData.source == placementAnchor.transform)
        return new Bounds(Vector3.zero, Vector3.zero);
      // These writes change the caller's PlacementData, so the anchor's settings remain on it
      // after the call.
      placementData.screenOffsetScale = placementAnchor.screenOffsetScale;
      placementData.considerInactive = placementAnchor.considerInactive;
      return PlacementUtils.CalculateBounds(placementData);
    }

    /// <summary>
    /// Inputs for CalculateBounds; the source's widget and panel are fetched once here and stay
    /// null when source is null.
    /// </summary>
    public class PlacementData
    {
      public readonly Transform target;
      public readonly UIPanel panel;
      public readonly Transform source;
      public readonly UIWidget widget;
      public readonly bool useScreen;
      public Vector2 screenOffsetScale;
      public bool considerInactive;

      public PlacementData(Transform source, Transform target, bool useScreen)
      {
        this.source = source;
        this.target = target;
        this.useScreen = useScreen;
        if (source == null)
          return;
        this.widget = source.GetComponent<UIWidget>();
        this.panel = source.GetComponent<UIPanel>();
      }

      public bool self
      {
        get
        {
          return this.target == this.source;
        }
      }
    }
  }
}
