/*
 * Reads and writes a list's scroll position through an NGUI scroll view as a normalised drag
 * amount. The scroll view is found on the same object if it was not assigned.
 */
using UnityEngine;

namespace Vellatix.NGUI {
public class GUIListPositionScrollView : GUIListPosition
{
	public UIScrollView scrollView;

	protected override bool CheckInitialization()
	{
		if (scrollView == null)
		{
			scrollView = GetComponent<UIScrollView>();
		}
		return scrollView != null;
	}

	/// <summary>
	/// Returns 0 to 1 on each axis. The panel centre is placed between the content bounds shrunk by
	/// half the clip size. Soft clipping widens that range. Y is inverted, so 0 is the top.
	/// </summary>
	protected override Vector2 OnGetPosition()
	{
		var panel = scrollView.panel;
		var bounds = scrollView.bounds;

		// Calculate the scrollable area in local pixel space
		if(bounds.min.x == bounds.max.x || bounds.min.y == bounds.max.y)
		{
			// Content with no width or height cannot scroll, so zero is returned.
			return Vector2.zero;
		}

		var clip = panel.finalClipRegion;
		clip.x = Mathf.Round(clip.x);
		clip.y = Mathf.Round(clip.y);
		clip.z = Mathf.Round(clip.z);
		clip.w = Mathf.Round(clip.w);

		var hw = clip.z * 0.5f;
		var hh = clip.w * 0.5f;

		var x = bounds.min.x + hw;
		var mx = bounds.max.x - hw;
		var y = bounds.min.y + hh;
		var my = bounds.max.y - hh;

		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			x -= panel.clipSoftness.x;
			mx += panel.clipSoftness.x;
			y -= panel.clipSoftness.y;
			my += panel.clipSoftness.y;
		}

		x = Mathf.Round(x);
		mx = Mathf.Round(mx);
		y = Mathf.Round(y);
		my = Mathf.Round(my);

		// Panel center (not offset)
		var bcr = panel.baseClipRegion;

		var pos = panel.clipOffset;
		pos.x += bcr.x;
		pos.y += bcr.y;

		var vx = Mathf.InverseLerp(x, mx, pos.x);
		var vy = Mathf.InverseLerp(my, y, pos.y);

		return new Vector2(vx, vy);
	}

	protected override void OnSetPosition(Vector2 position)
	{
		// Deferred to the end of the frame, presumably so that bounds are up to date before the
		// drag amount is applied.
		MonoBehaviourUtils.WaitForEndOfFrame(this, () => scrollView.SetDragAmount(position.x, position.y, false));
	}
}
}
