/*
 * Exposes the local position of a target transform and recentres the target's UIPanel on the given
 * offset through NGUIUtils.SetPanelFocus.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class GUIViewMapScroll : GUIView
  {
    public Transform target;

    public float x
    {
      get
      {
        return this.target.localPosition.x;
      }
    }

    public float y
    {
      get
      {
        return this.target.localPosition.y;
      }
    }

    public void SetFocus(Vector3 offset, bool immediate)
    {
      Vellatix.NGUI.NGUIUtils.SetPanelFocus(this.target.GetComponent<UIPanel>(), immediate, offset, false);
    }
  }
}
