/*
 * Base for translators that derive a value from a bound DBItem. PrepareData caches the item and
 * flags a change when it differs by != or when the HasChanges hook says so. The source counts as
 * disabled while no item is cached.
 */
using UnityEngine;
using Vellatix.Dirt;

namespace Vellatix.Binding
{
public abstract class DataTranslatorDBItemValue : DataTranslator
{
    [SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(DBItem))]
    private PropertyDelegate _itemProperty;
  
    private DBItem _item;

    public override bool sourceEnabled
    {
        get { return base.sourceEnabled && this._item != null; }
    }

    public DBItem item
    {
        get { return this._item; }
    }

    protected override bool Init()
    {
        return this._itemProperty.Initialize<DBItem>();
    }

    protected override void PrepareData(ref bool changed)
    {
        var item = this._itemProperty.Get<DBItem>();
        if (item != this._item)
        {
            this._item = item;
            changed = true;
        }
        if (this.HasChanges())
        {
            changed = true;
        }
    }

    /// <summary>
    /// Hook for subclasses whose output can change without the item changing. Returning true forces
    /// a change on every PrepareData.
    /// </summary>
    protected virtual bool HasChanges()
    {
        return false;
    }

    protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
    {
        yield return this._itemProperty.GetTarget();
    }
}
}
