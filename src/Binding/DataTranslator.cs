/*
 * Component that is both receiver and source: it reads its upstream sources, builds derived data
 * in PrepareData and notifies its own receivers. Downstream receivers see it as enabled only while
 * it is initialized, all upstream sources are enabled and data has been prepared.
 */
namespace Vellatix
{
#pragma warning disable 618
namespace Binding
{
public abstract class DataTranslator : DataReceiver, IDataSource
{
    private bool _hasData;

    private readonly DataEventReceivers _dataReceivers = new DataEventReceivers();

    public bool hasData                                         { get { return _hasData; } }

    public virtual bool sourceEnabled
    {
        get { return initialized && allSourcesEnabled && hasData; }
    }

    /// <summary>
    /// Lets UpdateReceiver reach OnUpdateReceiver while upstream sources are disabled, which is the
    /// only way the clearing branch below can run.
    /// </summary>
    public override bool canUpdateDisabled
    {
        get { return true; }
    }

    DataEventReceivers IDataSource.receivers                        { get { return _dataReceivers; } }

    protected void OnDataChanged()
    {
        this.UpdateReceivers();
    }

    protected override void OnUpdateReceiver()
    {
        if (allSourcesEnabled)
        {
            bool changed = false;
            PrepareData(ref changed);

            // The first successful preparation always notifies, even when PrepareData left changed
            // false.
            if (changed || !_hasData)
            {
                _hasData = true;
                OnDataChanged();
            }
        }
        else if (_hasData)
        {
            _hasData = false;
            ClearData();
            OnDataChanged();
        }
    }

    protected virtual void ClearData()
    {
    }

    protected abstract void PrepareData(ref bool changed);
}
}
}
