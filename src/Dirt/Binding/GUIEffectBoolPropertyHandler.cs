/*
 * Plays or reverses the GUIEffect on the same object from a bound bool property, with an option to
 * invert it.
 */
using Vellatix.Binding;
using System.Collections.Generic;
using UnityEngine;
namespace Vellatix.Dirt.Binding {
  public class GUIEffectBoolPropertyHandler : DataReceiver {
    [SerializeField]
    private bool _inverse;
    [SerializeField]
    [PropertyDelegateSettings( typeof ( IDataSource ), typeof ( bool ) )]
    private PropertyDelegate _property;
    private GUIEffect _effect;
    protected override bool Init()
    {
      this._effect = this.GetComponent<GUIEffect>();
      // Initialization fails when no GUIEffect is attached or the property delegate cannot be set
      // up for bool.
      return this._effect != null && this._property.Initialize<bool>();
    }
    protected override void OnUpdateReceiver()
    {
      bool flag = PropertyDelegateUtils.Get<bool>( this._property );
      // The value is XORed with _inverse, so true with _inverse set calls Play(false) and false
      // calls Play(true).
      this._effect.Play( flag ^ this._inverse );
    }
    protected override IEnumerable<object> GetDataSources()
    {
      yield return ( object) this._property.GetTarget();
    }
    public void Clear()
    {
      // Stops the effect, then forces its progress back to zero.
      this._effect.Stop();
      this._effect.progress = 0.0f;
    }
  }
}
