/*
 * Scrolls a UIScrollView to bring this object into focus by passing its negated local position to
 * NGUIUtils.SetPanelFocus with usePivot, using borders whenever the scroll view restricts within
 * its panel.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class ScrollFocusObject : MonoBehaviour
  {
    public bool usePivot;
    public UIScrollView scrollView;

    public bool useBorders
    {
      get
      {
        return this.scrollView.restrictWithinPanel;
      }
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
      Vector3 localPosition = this.transform.localPosition;
      Vellatix.NGUI.NGUIUtils.SetPanelFocus(this.scrollView, immediate, -localPosition, this.useBorders, this.usePivot);
    }
  }
}
