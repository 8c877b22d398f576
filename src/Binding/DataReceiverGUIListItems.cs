/*
 * Keeps a GUIList's items in step with a bound IList, optionally shown in reverse order. Each
 * update compares the list's current elements with the source in display order. A mismatch
 * replaces the items; otherwise the existing views are refreshed, unless _ignoreUpdateViews is
 * set.
 */
using UnityEngine;
using System.Collections;
using Vellatix.Collections;

namespace Vellatix.Binding
{
[RequireComponent(typeof(GUIList)), AddComponentMenu("Data binding receivers/GUIList items")]
public class DataReceiverGUIListItems : DataReceiver
{
    [SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(IList))]
    private PropertyDelegate _itemsProperty;
    [SerializeField]
    private bool _invertSort = false;
    [SerializeField]
    private bool _ignoreUpdateViews = false;
    private GUIList _list;

    protected override bool Init()
    {
        this._list = this.GetComponent<GUIList>();
        return this._list != null && this._itemsProperty.Initialize<IList>();
    }

    protected override void OnUpdateReceiver()
    {
        var items = this._itemsProperty.Get<IList>();
        // Example with _invertSort set: source [A, B, C] and current elements [C, B, A] count as
        // the same, so only UpdateViews runs.
        if (!IsSameItems(items, _list, _invertSort))
        {
            _list.SetItems(!_invertSort ? items : InvertSort(items));
        }
        else if (!this._ignoreUpdateViews)
        {
            _list.UpdateViews();
        }
    }

    protected override System.Collections.Generic.IEnumerable<object> GetDataSources()
    {
        yield return this._itemsProperty.GetTarget();
    }

    /// <summary>
    /// Compares counts first, then each position with object.Equals, reading the source from its
    /// end when invertSort is set. The first mismatch returns false.
    /// </summary>
    private static bool IsSameItems(IList items, GUIList list, bool invertSort)
    {
        SelectionCollection<object> list2 = list.currentElements;
        if (list2.Count != items.Count)
            return false;
        for (int i = 0; i < items.Count; i++)
        {
            if (!object.Equals(GetElementAt(items, i, invertSort), list2[i]))
                return false;
        }
        return true;
    }

    private static object GetElementAt(IList list, int index, bool inverse)
    {
        return !inverse ? list[index] : list[list.Count - 1 - index];
    }

    /// <summary>
    /// Lazy iterator: nothing is read from the list until SetItems enumerates it.
    /// </summary>
    private static IEnumerable InvertSort(IList list)
    {
        for (int i = list.Count - 1; i >= 0; i--)
        {
            yield return list[i];
        }
    }
}
}
