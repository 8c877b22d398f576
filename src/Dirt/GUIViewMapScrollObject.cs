/*
 * Each frame this mirrors the map scroll's x and y scaled by zoomFactor into this object's local
 * position, with z set to zero.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class GUIViewMapScrollObject : GUIView
  {
    public GUIViewMapScroll scroll;
    public float zoomFactor = 1f;

    private void Update()
    {
      this.transform.localPosition = (Vector3) new Vector2(this.scroll.x, this.scroll.y) * this.zoomFactor;
    }
  }
}
