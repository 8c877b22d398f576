/*
 * Writes the string form of any bound value to a target string property on every update.
 */
using UnityEngine;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding receivers/Link string property")]
public class DataReceiverLinkString : DataReceiver
{
    [SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(object))]
    private PropertyDelegate _sourceProperty;
    [SerializeField, PropertyDelegateSettings(null, typeof(string))]
    private PropertyDelegate _targetProperty;

    protected override bool Init()
    {
        return this._sourceProperty.Initialize<object>() && this._targetProperty.Initialize<string>();
    }

    protected override void OnUpdateReceiver()
    {
        // ToString is called on the source value. A null source value writes null rather than an
        // empty string.
        this._targetProperty.Set(this._sourceProperty.Get<object>()?.ToString());
    }

    protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
    {
        yield return this._sourceProperty.GetTarget();
    }
}
}
