/*
 * Sets this component's own GameObject active or inactive from a bound bool XORed with _inverse.
 * Only a change from the last applied value is pushed.
 */
using UnityEngine;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding receivers/GameObject active")]
public class DataReceiverGameObjectActive : DataReceiver
{
    [SerializeField]
    private bool _inverse;
    [SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(bool))]
    private PropertyDelegate _sourceProperty;
    private bool? _active;

    public bool isActive
    {
        get { return this._active == true; }
    }

    /// <summary>
    /// Reports enabled as soon as initialization has succeeded, independent of whether this
    /// receiver has deactivated its own GameObject.
    /// </summary>
    public override bool receiverEnabled
    {
        get { return this.initialized; }
    }

    protected override bool Init()
    {
        return this._sourceProperty.Initialize<bool>();
    }

    protected override void OnUpdateReceiver()
    {
        // Example: a source value of true with _inverse true yields false, so the GameObject is
        // deactivated.
        bool value = this._sourceProperty.Get<bool>() ^ this._inverse;
        if (this._active == null || this._active.Value != value)
        {
            this._active = value;
            this.gameObject.ChangeActive(value);
        }
    }

    protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
    {
        yield return this._sourceProperty.GetTarget();
    }
}
}
