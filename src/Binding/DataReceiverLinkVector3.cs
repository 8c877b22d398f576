/*
 * Copies a bound Vector3 into a target Vector3 property on every update, with no check for an
 * unchanged value.
 */
using UnityEngine;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding receivers/Link vector3 property")]
public class DataReceiverLinkVector3 : DataReceiver
{
    [SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(Vector3))]
    private PropertyDelegate _sourceProperty;
    [SerializeField, PropertyDelegateSettings(null, typeof(Vector3))]
    private PropertyDelegate _targetProperty;

    protected override bool Init()
    {
        // Init requires both delegates to initialize. The target delegate is skipped when the
        // source one fails.
        return this._sourceProperty.Initialize<Vector3>() && this._targetProperty.Initialize<Vector3>();
    }

    protected override void OnUpdateReceiver()
    {
        this._targetProperty.Set(this._sourceProperty.Get<Vector3>());
    }

    protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
    {
        yield return this._sourceProperty.GetTarget();
    }
}
}
