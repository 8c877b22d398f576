/*
 * Drives the active state of every direct child of this object's transform from a bound bool,
 * optionally inverted. The parent's own active flag is left untouched. A change is applied only
 * when the computed value differs from the last one applied.
 */
using UnityEngine;

namespace Vellatix.Binding
{
[AddComponentMenu("Data binding receivers/Children active")]
public class DataReceiverChildrenActive : DataReceiver
{
    [SerializeField]
    private bool _inverse;
    [SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(bool))]
    private PropertyDelegate _sourceProperty;
    /// <summary>
    /// Last value pushed to the children. It is null until the first update, so that update always
    /// applies.
    /// </summary>
    private bool? _active;

    public bool isActive
    {
        get { return this._active == true; }
    }

    protected override bool Init()
    {
        return this._sourceProperty.Initialize<bool>();
    }

    protected override void OnUpdateReceiver()
    {
        bool value = this._sourceProperty.Get<bool>() ^ this._inverse;
        if (this._active == null || this._active.Value != value)
        {
            this._active = value;
            foreach (var tf in this.transform.GetChildren())
            {
                tf.gameObject.ChangeActive(value);
            }
        }
    }

    protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
    {
        yield return this._sourceProperty.GetTarget();
    }
}
}
