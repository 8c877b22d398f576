/*
 * Places list items on a fixed set of point transforms, reusing the points in order when there are
 * more items than points.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Vellatix {
  public class GUIListPoints : GUIList {
    public UnityEngine.Transform[] points;
    protected override void UpdateElementsPosition( UnityEngine.Transform[] list)
    {
      if ( !this.points.Any() && list.Any() )
      {
        // Warns only when items exist but no points are set; an empty list with no points does
        // nothing.
        DebuggableUtils.LogWarning( this, "No points");
      }
      else
      {
        for ( int index = 0; index < list.Length; ++index )
          this.SetPosition( list[ index], this.points[ index % this.points.Length]);
      }
    }

    private void SetPosition( UnityEngine.Transform element, UnityEngine.Transform point)
    {
      TransformUtils.ResetPRS( element, point);
    }
  }
}
