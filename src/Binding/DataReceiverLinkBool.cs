/*
 * Copies a bound bool, XORed with _inverse, to a target bool property on every update, with no
 * check for an unchanged value.
 */
using UnityEngine;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding receivers/Link bool property")]
public class DataReceiverLinkBool : DataReceiver
{
    [SerializeField]
    private bool _inverse;
    [SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(bool))]
    private PropertyDelegate _sourceProperty;
    [SerializeField, PropertyDelegateSettings(null, typeof(bool))]
    private PropertyDelegate _targetProperty;

    protected override bool Init()
    {
        // Both delegates must initialize. Because of &&, the target is not tried when the source
        // fails, and Init then reports failure.
        return this._sourceProperty.Initialize<bool>() && this._targetProperty.Initialize<bool>();
    }

    protected override void OnUpdateReceiver()
    {
        bool value = this._sourceProperty.Get<bool>() ^ this._inverse;
        this._targetProperty.Set(value);
    }

    protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
    {
        yield return this._sourceProperty.GetTarget();
    }
}
}
