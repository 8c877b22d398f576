/*
 * Base MonoBehaviour for a data provider that owns a priority-ordered receiver list and updates it
 * when its data changes.
 */
#pragma warning disable 618

namespace Vellatix.Binding
{
using UnityEngine;

public abstract class DataSource : MonoBehaviour, IDataSource
{
    /// <summary>
    /// Null until the first OnSourceEnableChanged call, so that first call always notifies; after
    /// that, only a real change of sourceEnabled does.
    /// </summary>
    private bool? _isEnabled;

    private readonly DataEventReceivers _dataReceivers = new DataEventReceivers();

    public virtual bool sourceEnabled                                  { get { return true; } }

    DataEventReceivers IDataSource.receivers                        { get { return _dataReceivers; } }

    [ContextMenu("Data changed")]
    protected virtual void OnDataChanged()
    {
        this.UpdateReceivers();
    }

    protected virtual void OnSourceEnableChanged()
    {
        bool enabled = sourceEnabled;
        if (_isEnabled.HasValue && _isEnabled.Value == enabled)
        {
            return;
        }

        _isEnabled = enabled;
        OnDataChanged();
    }
}
}
