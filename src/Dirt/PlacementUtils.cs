using Vellatix.NGUI;
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
  public static class PlacementUtils
  {
    public static float screenLeftOffset;
    public static float screenRightOffset;
    public static float screenTopOffset;
    public static float screenBottomOffset;

    public static int ToPixels(float value, bool pixelPerfect)
    {
      if (pixelPerfect)
        value += 0.45f;
      return Mathf.RoundToInt(value);
    }

    public static Bounds CalculateBounds(PlacementUtils.PlacementData data)
    {
      bool self = data.self;
      UIPanel panel = data.panel;
      if (data.useScreen || (UnityEngine.Object) panel != (UnityEngine.Object) null && panel.clipping == UIDrawCall.Clipping.None)
        return PlacementUtils.CalcualteScreenBounds(data.target, data.screenOffsetScale);
      Transform source = data.source;
      UIWidget widget = data.widget;
      bool considerInactive = data.considerInactive;
      Transform transform = source.parent;
      if ((UnityEngine.Object) transform == (UnityEngine.Object) null)
        transform = source;
      if ((UnityEngine.Object) panel != (UnityEngine.Object) null)
        return PlacementUtils.CalculatePanelBounds(panel, source, data.screenOffsetScale);
      if (self)
        return PlacementUtils.CalculateChildrenBounds(source, source, considerInactive);
      return (UnityEngine.Object) widget != (UnityEngine.Object) null ? PlacementUtils.CalculateWidgetBounds(widget, source, transform, considerInactive) : PlacementUtils.CalculateObjectBounds(source, transform, considerInactive);
    }

    public static Bounds CalculateChildrenBounds(
      Transform target,
      Transform relativeTo,
      bool considerInactive)
    {
      Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
      int childCount = target.childCount;
      int num = 0;
      for (int index = 0; index < childCount; ++index)
      {
        Transform child = target.GetChild(index);
        if (!considerInactive && !child.gameObject.activeInHierarchy)
          continue;
        Bounds b = PlacementUtils.CalculateObjectBounds(child, relativeTo, considerInactive);
        if (num == 0)
        {
          bounds = b;
          num = 1;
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
      UIWidget component = transform.GetComponent<UIWidget>();
      if ((UnityEngine.Object) component != (UnityEngine.Object) null)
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
      if ((UnityEngine.Object) uiLabel != (UnityEngine.Object) null)
        return PlacementUtils.CalculateLabelBounds(uiLabel, transform, relativeTo, considerInactive);
      return NGUIMath.CalculateRelativeWidgetBounds(relativeTo, transform, considerInactive, false);
    }

    private static Bounds CalculateLabelBounds(
      UILabel label,
      Transform transform,
      Transform relativeTo,
      bool considerInactive)
    {
      Bounds relativeWidgetBounds = NGUIMath.CalculateRelativeWidgetBounds(relativeTo, transform, considerInactive, false);
      Vector3 vector3 = (Vector3) label.printedSize;
      Vector3 vector2 = relativeWidgetBounds.size - vector3;
      Vector2 pivotOffset = label.pivotOffset;
      Vector3 center = relativeWidgetBounds.center;
      center.x = center.x + (pivotOffset.x - 0.5f) * vector2.x;
      center.y = center.y + (pivotOffset.y - 0.5f) * vector2.y;
      relativeWidgetBounds.center = center;
      relativeWidgetBounds.size = vector3;
      return relativeWidgetBounds;
    }

    private static Bounds CalcualteScreenBounds(Transform transform, Vector2 screenOffsetScale)
    {
      UIRoot componentInParents = NGUITools.FindInParents<UIRoot>(transform);
      Rect _rect = new Rect(0.0f, 0.0f, (float) Screen.width, (float) Screen.height);
      Vector3 b = new Vector3(_rect.width, _rect.height);
      Vector3 a = new Vector3(0.0f, 0.0f);
      b.x -= (PlacementUtils.screenLeftOffset + PlacementUtils.screenRightOffset) * screenOffsetScale.x;
      b.y -= (PlacementUtils.screenBottomOffset + PlacementUtils.screenTopOffset) * screenOffsetScale.y;
      a.x += (PlacementUtils.screenLeftOffset - PlacementUtils.screenRightOffset) * 0.5f * screenOffsetScale.x;
      a.y += (PlacementUtils.screenBottomOffset - PlacementUtils.screenTopOffset) * 0.5f * screenOffsetScale.y;
      float factor = (UnityEngine.Object) componentInParents != (UnityEngine.Object) null ? (float) componentInParents.activeHeight / (float) Screen.height : 1f;
      return new Bounds(a * factor, b * factor);
    }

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
        Vector3 vector3 = worldToLocalMatrix.MultiplyPoint3x4(worldCorners[index]);
        if ((double) vector3.x > (double) max.x)
          max.x = vector3.x;
        if ((double) vector3.y > (double) max.y)
          max.y = vector3.y;
        if ((double) vector3.z > (double) max.z)
          max.z = vector3.z;
        if ((double) vector3.x < (double) min.x)
          min.x = vector3.x;
        if ((double) vector3.y < (double) min.y)
          min.y = vector3.y;
        if ((double) vector3.z < (double) min.z)
          min.z = vector3.z;
      }
      Bounds bounds = new Bounds(min, Vector3.zero);
      bounds.Encapsulate(max);
      return bounds;
    }

    public static void UpdateAnchor(
      this IPlacementAnchor placementAnchor,
      PlacementUtils.PlacementData placementData)
    {
      if (placementAnchor.anchorType == Pivot2D.None || !placementAnchor.useScreenAnchor && (UnityEngine.Object) placementAnchor.anchorSource == (UnityEngine.Object) null)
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
      Vector2 vector2_1 = placementAnchor.GetSelfSize();
      if (placementAnchor.rotate)
      {
        selfPivot.y = -selfPivot.y + 1f;
        CommonUtils.Swap<float>(ref vector2_1.x, ref vector2_1.y);
        CommonUtils.Swap<float>(ref selfPivot.x, ref selfPivot.y);
      }
      Vector2 vector2_2 = Vector2.Scale(vector2_1, placementAnchor.selfScale);
      Pivot2D anchorType = placementAnchor.anchorType;
      Vector2 pivotOffset = Pivot2DUtils.GetPivotOffset(anchorType);
      Vector3 position = Vector3.zero;
      position.x += (selfPivot.x - (1f - pivotOffset.x)) * vector2_2.x;
      position.y += (selfPivot.y - (1f - pivotOffset.y)) * vector2_2.y;
      position.x += Mathf.Lerp(rect.xMin, rect.xMax, pivotOffset.x);
      position.y += Mathf.Lerp(rect.yMin, rect.yMax, pivotOffset.y);
      Vector2 relativeOffset = placementAnchor.relativeOffset;
      position.x += rect.width * relativeOffset.x;
      position.y += rect.height * relativeOffset.y;
      Vector2 anchorDelta = placementAnchor.anchorDelta;
      position.x += anchorDelta.x;
      position.y += anchorDelta.y;
      return position;
    }

    public static void SetPosition(this IPlacementAnchor placementAnchor, Vector3 position)
    {
      Transform anchorSource = placementAnchor.anchorSource;
      Transform transform1 = placementAnchor.transform;
      Transform anchorRelative = placementAnchor.anchorRelative;
      bool pixelPerfect = placementAnchor.pixelPerfect;
      Transform transform2 = (UnityEngine.Object) anchorSource != (UnityEngine.Object) null ? anchorSource : transform1;
      Transform parent1 = transform2.parent;
      if ((UnityEngine.Object) parent1 != (UnityEngine.Object) null)
        position = parent1.TransformPoint(position);
      Transform transform3 = (UnityEngine.Object) anchorRelative != (UnityEngine.Object) null ? anchorRelative.parent : transform1.parent;
      if ((UnityEngine.Object) transform3 != (UnityEngine.Object) null)
        position = transform3.InverseTransformPoint(position);
      position.z = transform1.localPosition.z;
      if (pixelPerfect)
      {
        position.x = Mathf.Round(position.x * 2f) * 0.5f;
        position.y = Mathf.Round(position.y * 2f) * 0.5f;
      }
      transform1.localPosition = position;
    }

    private static Bounds GetAnchorBounds(
      IPlacementAnchor placementAnchor,
      PlacementUtils.PlacementData placementData)
    {
      if ((UnityEngine.Object) placementData.source == (UnityEngine.Object) placementAnchor.transform)
        return new Bounds(Vector3.zero, Vector3.zero);
      placementData.screenOffsetScale = placementAnchor.screenOffsetScale;
      placementData.considerInactive = placementAnchor.considerInactive;
      return PlacementUtils.CalculateBounds(placementData);
    }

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
        if (!((UnityEngine.Object) source != (UnityEngine.Object) null))
          return;
        this.widget = source.GetComponent<UIWidget>();
        this.panel = source.GetComponent<UIPanel>();
      }

      public bool self
      {
        get
        {
          return (UnityEngine.Object) this.target == (UnityEngine.Object) this.source;
        }
      }
    }
  }
}
