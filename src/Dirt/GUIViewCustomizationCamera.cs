/*
 * Orbits the customization camera by dragging and, after autoRotationDelay seconds without a drag,
 * at a steady autoSpeed per second; nothing moves while the camera reports blocked.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class GUIViewCustomizationCamera : GUIView
  {
    public Vector2 speed = UnityEngine.Vector2.one;
    public Vector2 autoSpeed = UnityEngine.Vector2.zero;
    public float autoRotationDelay = 3f;
    private CustomizationCamera _camera;
    private float _touchTime;

    protected override void OnShow()
    {
      // Starting the touch time at minus the delay lets auto-rotation begin at once: with delay 3
      // and Time.time 10, 10 - (-3) = 13 exceeds 3.
      this._touchTime = -this.autoRotationDelay;
      this._camera = FindObjectOfType<CustomizationCamera>();
    }

    private void Update()
    {
      if (!this.showed || (double) Time.time - (double) this._touchTime <= (double) this.autoRotationDelay || this._camera.blocked)
        return;
      this._camera.x += this.autoSpeed.x * Time.deltaTime;
      this._camera.y += this.autoSpeed.y * Time.deltaTime;
    }

    private void OnDrag(Vector2 delta)
    {
      if (this._camera.blocked)
        return;
      this._camera.x += delta.x * this.speed.x;
      this._camera.y += delta.y * this.speed.y;
      this._touchTime = Time.time;
    }
  }
}
