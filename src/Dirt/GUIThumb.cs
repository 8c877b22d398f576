/*
 * Holds a 0–1 value that places a thumb between two points and notifies bound receivers when it
 * changes.
 */
using Vellatix.Binding;
using System;
using UnityEngine;
namespace Vellatix.Dirt {
  [ExecuteInEditMode]
  public class GUIThumb : DataSource {
    public Vector3 from;
    public Vector3 to;
    [SerializeField]
    [Range( 0.0f, 1f)]
    private float _value;
    public float value
    {
      get
      {
        return this._value;
      }
      set
      {
        // Changes of less than 0.0001 are dropped without notifying. The setter does not clamp; only
        // the inspector range does.
        if ( Mathf.Abs( this._value - value) < 0.0001f )
          return;
        this._value = value;
        this.OnDataChanged();
      }
    }

    public Vector3 position
    {
      get
      {
        // Vector3.Lerp clamps its factor, so out-of-range values still give a point between from
        // and to.
        return Vector3.Lerp( this.from, this.to, this._value);
      }
    }
  }
}
