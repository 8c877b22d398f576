/*
 * Binds a GUIList's selected item to a source property. Each update assigns the source value when
 * it is a different reference. With _reselectOnListChange set, the listChanged event reapplies the
 * bound item whenever the list changes while all sources are enabled.
 */
using UnityEngine;

namespace Vellatix.Binding
{
[RequireComponent(typeof(GUIList)), AddComponentMenu("Data binding receivers/GUIList selected item")]
public class DataReceiverGUIListSelectedItem : DataReceiver
{
    [SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(object))]
    private PropertyDelegate _itemProperty;
    [SerializeField]
    private bool _reselectOnListChange;
    private GUIList _list;

    protected override bool Init()
    {
        this._list = this.GetComponent<GUIList>();
        return this._list != null && this._itemProperty.Initialize<object>();
    }

    protected override void OnUpdateReceiver()
    {
        var item = this._itemProperty.Get<object>();
        // This is a reference comparison, not Equals, so an equal but distinct object is still
        // reassigned.
        if (this._list.selectedItem != item)
            this._list.selectedItem = item;
    }

    protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
    {
        yield return this._itemProperty.GetTarget();
    }

    private void OnListChanged()
    {
        if (this.allSourcesEnabled && this._reselectOnListChange)
            this._list.selectedItem = this._itemProperty.Get<object>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The handler is attached here and removed in OnDisable, so it runs only while the
        // component is enabled.
        this._list.listChanged += this.OnListChanged;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        this._list.listChanged -= this.OnListChanged;
    }
}
}
