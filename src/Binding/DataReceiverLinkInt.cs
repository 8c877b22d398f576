/*
 * Mirrors a bound int onto a target int property, writing it unconditionally on every update.
 */
using UnityEngine;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding receivers/Link int property")]
public class DataReceiverLinkInt : DataReceiver
{
    [SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(int))]
    private PropertyDelegate _sourceProperty;
    [SerializeField, PropertyDelegateSettings(null, typeof(int))]
    private PropertyDelegate _targetProperty;

    protected override bool Init()
    {
        // Both delegates must initialize for Init to succeed. The short-circuit && leaves the
        // target untouched if the source fails.
        return this._sourceProperty.Initialize<int>() && this._targetProperty.Initialize<int>();
    }

    protected override void OnUpdateReceiver()
    {
        this._targetProperty.Set(this._sourceProperty.Get<int>());
    }

    protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
    {
        yield return this._sourceProperty.GetTarget();
    }
}
}
