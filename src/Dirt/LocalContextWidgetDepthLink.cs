/*
 * On creation, raises the depth of every UIWidget in this subtree, its own and inactive ones
 * included, by the depth of the nearest widget above it. This makes them draw over that widget.
 */
using System;
using UnityEngine;
namespace Vellatix.Dirt {
  public class LocalContextWidgetDepthLink : LocalContextComponent
  {
    public override void OnCreated()
    {
      this.ResetDepth();
    }

    public int FindParentDepth()
    {
      UnityEngine.Transform parent = this.transform.parent;
      if ( parent == null )
        return 0;
      // GetComponentInParent starts at the parent itself and climbs upward.
      UIWidget parentWidget = parent.GetComponentInParent<UIWidget>();
      if ( parentWidget == null )
        return 0;
      return parentWidget.depth;
    }

    [ContextMenu("Reset depth")]
    public void ResetDepth()
    {
      int parentDepth = this.FindParentDepth();
      // A parent depth of zero, or no parent widget, leaves depths unchanged. Each call adds the
      // offset again: parent depth 10 turns children at 0 and 1 into 10 and 11, and a second call
      // turns them into 20 and 21.
      if ( parentDepth == 0 )
        return;
      foreach ( UIWidget widget in this.GetComponentsInChildren<UIWidget>( true))
        widget.depth += parentDepth;
    }
  }
}
