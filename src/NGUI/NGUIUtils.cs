/*
 * Scrolls an NGUI panel to a position. The offset is the panel's new local position, for example
 * minus an item's local position to bring that item to the middle of the view. The clip offset
 * moves the other way, as a scroll view moves it. With borders the content is then kept within
 * the view; with pivot the item goes to the scroll view's content pivot (a corner or an edge of
 * the view) instead of the middle. The move is made at once or eased by a SpringPanel.
 */
using UnityEngine;

namespace Vellatix.NGUI
{
	public static class NGUIUtils
	{
		private const float SpringStrength = 8f;

		public static void SetPanelFocus(UIPanel panel, bool immediate, Vector3 offset, bool useBorders)
		{
			var scrollView = panel.GetComponent<UIScrollView>();
			var bounds = scrollView != null ? scrollView.bounds : NGUIMath.CalculateRelativeWidgetBounds(panel.transform, panel.transform);
			SetPanelFocus(panel, immediate, offset, useBorders, bounds, Vector2.zero);
		}

		public static void SetPanelFocus(this UIScrollView scrollView, bool immediate, Vector3 offset, bool useBorders, bool usePivot)
		{
			var panel = scrollView.panel;
			var pivotShift = Vector2.zero;
			if (usePivot)
			{
				var clip = panel.finalClipRegion;
				var pivot = GetPivotOffset(scrollView.contentPivot);
				pivotShift = new Vector2((pivot.x - 0.5f) * clip.z, (pivot.y - 0.5f) * clip.w);
			}
			SetPanelFocus(panel, immediate, offset, useBorders, scrollView.bounds, pivotShift);
		}

		private static void SetPanelFocus(UIPanel panel, bool immediate, Vector3 offset, bool useBorders, Bounds bounds, Vector2 pivotShift)
		{
			var transform = panel.transform;
			var startPosition = transform.localPosition;
			var startClipOffset = panel.clipOffset;

			var target = new Vector3(offset.x + pivotShift.x, offset.y + pivotShift.y, startPosition.z);
			MoveTo(panel, target);

			if (useBorders && bounds.size.x > 0f && bounds.size.y > 0f)
			{
				var constraint = panel.CalculateConstrainOffset(bounds.min, bounds.max);
				target += new Vector3(constraint.x, constraint.y, 0f);
				MoveTo(panel, target);
			}

			if (!immediate)
			{
				transform.localPosition = startPosition;
				panel.clipOffset = startClipOffset;
				SpringPanel.Begin(panel.gameObject, target, SpringStrength);
			}
		}

		/// <summary>
		/// Moves the panel and shifts its clip offset back by the same amount.
		/// </summary>
		private static void MoveTo(UIPanel panel, Vector3 position)
		{
			var transform = panel.transform;
			var relative = position - transform.localPosition;
			transform.localPosition = position;
			var clipOffset = panel.clipOffset;
			clipOffset.x -= relative.x;
			clipOffset.y -= relative.y;
			panel.clipOffset = clipOffset;
		}

		/// <summary>
		/// The pivot as a point of the rectangle: x 0 left .. 1 right, y 0 bottom .. 1 top.
		/// </summary>
		private static Vector2 GetPivotOffset(UIWidget.Pivot pivot)
		{
			var name = pivot.ToString();
			var x = name.EndsWith("Left") ? 0f : name.EndsWith("Right") ? 1f : 0.5f;
			var y = name.StartsWith("Top") ? 1f : name.StartsWith("Bottom") ? 0f : 0.5f;
			return new Vector2(x, y);
		}
	}
}
