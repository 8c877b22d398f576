/*
 * Fires onSwipe once per drag gesture, when the drag distance, scaled per axis and summed, reaches
 * power. It listens to NGUI's global drag events only while enabled.
 */
using System;
using UnityEngine;
namespace Vellatix.Dirt {
  public class GUISwipe : MonoBehaviour {
    public Vector2 speed = Vector2.one;
    public float power = 1f;
    public bool ignoreLayers;
    public MessageDelegate[] onSwipe;
    private Vector2 _currentSpeed;
    private bool _swipe;
    private void OnEnable()
    {
      UICamera.onDragStart += new UICamera.VoidDelegate(this.OnDragStart);
      UICamera.onDrag += new UICamera.VectorDelegate(this.OnDrag);
    }

    private void OnDisable()
    {
      UICamera.onDragStart -= new UICamera.VoidDelegate(this.OnDragStart);
      UICamera.onDrag -= new UICamera.VectorDelegate(this.OnDrag);
    }

    private void OnDragStart( GameObject go)
    {
      // Unless ignoreLayers is set, drags on other objects are ignored; with it set, every drag
      // resets and counts.
      if ( !this.ignoreLayers && go != this.gameObject )
        return;
      this._swipe = false;
      this._currentSpeed = Vector2.zero;
    }

    private void OnDrag( GameObject go, Vector2 delta)
    {
      if ( !this.ignoreLayers && go != this.gameObject || this._swipe )
        return;
      // With speed (1, 1) and power 1, deltas (0.6, 0) and (0.6, 0) sum to magnitude 1.2 and fire
      // on the second event. Later events in the same drag are skipped until the next drag start.
      this._currentSpeed += Vector2.Scale( this.speed, delta);
      if ( this._currentSpeed.magnitude < this.power )
        return;
      this._swipe = true;
      MessageDelegateUtils.Invoke( this.onSwipe);
    }
  }
}
