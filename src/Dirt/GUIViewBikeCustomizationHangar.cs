/*
 * Turns the hangar bike with horizontal drags and spins it automatically when idle. The drag
 * callbacks record the last touch time. Update adds autoRotationSpeed each frame only when the
 * view is shown, rotation is not locked, no drag is in progress and autoRotationAfterDragDelay
 * seconds have passed since the last drag event.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class GUIViewBikeCustomizationHangar : GUIView
  {
    private BikeCustomizationHangar _customization;
    private UIRoot _uiRoot;
    public float speed;
    public float autoRotationSpeed;
    private float _lastDragTime;
    private bool _dragging;
    public float autoRotationAfterDragDelay = 1f;

    public float rotation
    {
      get
      {
        return this._customization.rotation;
      }
      set
      {
        this._customization.rotation = value;
      }
    }

    public bool rotationLocked
    {
      get
      {
        return this._customization.rotationLocked;
      }
    }

    protected override void OnShow()
    {
      this._customization = BikeCustomizationHangar.instance;
      this._uiRoot = this.GetComponentInParent<UIRoot>();
    }

    private void OnDrag(Vector2 delta)
    {
      this._lastDragTime = Time.time;
      if (!this.showed)
        return;
      // Multiplying by the root's pixelSizeAdjustment converts the screen-pixel drag delta into UI
      // units before speed is applied.
      this.rotation += delta.x * this.speed * this._uiRoot.pixelSizeAdjustment;
    }

    private void OnDragStart()
    {
      this._dragging = true;
      this._lastDragTime = Time.time;
    }

    private void OnDragEnd()
    {
      this._dragging = false;
      this._lastDragTime = Time.time;
    }

    private void Update()
    {
      if (!this.showed || this.rotationLocked || (this._dragging || (double) Time.time - (double) this._lastDragTime < (double) this.autoRotationAfterDragDelay))
        return;
      this.rotation += this.autoRotationSpeed;
    }
  }
}
