/*
 * Pushes a bound item into every GUIItemView on this GameObject, in the order Sort gives by their
 * priority. A view is assigned only when it is shown and its current item differs by
 * object.Equals. The views are reported as data sources alongside the bound target.
 */
using UnityEngine;

namespace Vellatix.Binding
{
[RequireComponent(typeof(GUIItemView)), AddComponentMenu("Data binding receivers/GUIItemView item")]
public class DataReceiverGUIItemView : DataReceiver
{
    [SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(object))]
    private PropertyDelegate _itemProperty;
    private GUIItemView[] _views;

    public override bool canUpdateDisabled
    {
        get { return true; }
    }

    protected override bool Init()
    {
        this._views = this.GetComponents<GUIItemView>();
        this._views.Sort(v => v.priority);
        return this._itemProperty.Initialize<object>();
    }

    protected override void OnUpdateReceiver()
    {
        // The delegate's target is cast to IDataSource, so it must implement it. While that source
        // reports itself disabled, the views keep their old item.
        IDataSource source = (IDataSource) this._itemProperty.GetTarget();
        if (!source.sourceEnabled)
            return;
        object item = this._itemProperty.Get<object>();
        foreach (var view in this._views)
        {
            if (view.showed && !object.Equals(view.item, item))
                view.item = item;
        }
    }

    protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
    {
        yield return this._itemProperty.GetTarget();
        foreach (var view in this._views)
        {
            yield return view;
        }
    }
}
}
