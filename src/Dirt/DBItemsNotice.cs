/*
 * Counts notices across every database item whose runtime type converts to a configured type. Init
 * loads that type by name, caches the matching items and fetches the shared item notice, and both
 * queries then ask that notice about each cached item. Init must run before either query.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Dirt {
public class DBItemsNotice : GameNotice
{
    [SerializeField]
    [SerializedType(typeof(DBItem))]
    private string _itemTypeName;

    [SerializeField]
    private ItemNoticeInfo _itemNoticeInfo;

    private ItemNotice _notice;

    private List<DBItem> _items = new List<DBItem>();

    public override bool updateByTime { get { return _notice != null && _notice.updateByTime; } }

    public override void Init(GameNotices gameNotices)
    {
        var itemType = ReflectionUtils.LoadType(_itemTypeName);
        _items.SetItems(DB.GetItems().Where(i => i.GetType().CanConvert(itemType)));
        _notice = gameNotices.GetItemNotice(_itemNoticeInfo);
    }

    public override bool HasNotices()
    {
        return _items.Any(_notice.HasNotices);
    }

    public override int GetNoticesCount()
    {
        return _items.Sum(i => _notice.GetNoticesCount(i));
    }
}

}
