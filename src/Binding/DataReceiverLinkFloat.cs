/*
 * Copies a bound float into a target float property on each update, writing even when the value is
 * unchanged.
 */
using UnityEngine;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding receivers/Link float property")]
public class DataReceiverLinkFloat : DataReceiver
{
    [SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(float))]
    private PropertyDelegate _sourceProperty;
    [SerializeField, PropertyDelegateSettings(null, typeof(float))]
    private PropertyDelegate _targetProperty;

    protected override bool Init()
    {
        // Init succeeds only if both delegates initialize. The target is not attempted after a
        // source failure.
        return this._sourceProperty.Initialize<float>() && this._targetProperty.Initialize<float>();
    }

    protected override void OnUpdateReceiver()
    {
        this._targetProperty.Set(this._sourceProperty.Get<float>());
    }

    protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
    {
        yield return this._sourceProperty.GetTarget();
    }
}
}
