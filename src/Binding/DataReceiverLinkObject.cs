/*
 * Forwards a bound object value to a target property of type object on every update, without
 * comparing it to the previous value.
 */
using UnityEngine;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding receivers/Link object property")]
public class DataReceiverLinkObject : DataReceiver
{
    [SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(object))]
    private PropertyDelegate _sourceProperty;
    [SerializeField, PropertyDelegateSettings(null, typeof(object))]
    private PropertyDelegate _targetProperty;

    protected override bool Init()
    {
        // Fails if either delegate cannot initialize. The target delegate is tried only after the
        // source succeeds.
        return this._sourceProperty.Initialize<object>() && this._targetProperty.Initialize<object>();
    }

    protected override void OnUpdateReceiver()
    {
        this._targetProperty.Set(this._sourceProperty.Get<object>());
    }

    protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
    {
        yield return this._sourceProperty.GetTarget();
    }
}
}
