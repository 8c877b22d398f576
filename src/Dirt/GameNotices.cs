/*
 * On Awake, clones every item-notice and game-notice prefab listed in the database, resets each
 * clone's transform against this object and indexes it by its info entry. The lookups then return
 * those clones.
 */
using UnityEngine;
using Vellatix.Dirt.Notices;
using System.Collections.Generic;

namespace Vellatix.Dirt {
public class GameNotices : MonoBehaviour
{
    private Dictionary<ItemNoticeInfo, ItemNotice> _itemNotices = new Dictionary<ItemNoticeInfo,ItemNotice>();

    private Dictionary<GameNoticeInfo, GameNotice> _gameNotices = new Dictionary<GameNoticeInfo, GameNotice>();

    private void Awake()
    {
        foreach (var itemNoticeInfo in DB.GetItems<ItemNoticeInfo>())
        {
            var itemNotice = DBUtils.LoadPrefab<ItemNotice>(itemNoticeInfo).Clone();
            itemNotice.transform.ResetPRS(transform);
            _itemNotices.Add(itemNoticeInfo, itemNotice);
        }

        // Item notices are built first, because GameNotice.Init, as in DBItemsNotice, fetches item
        // notices through GetItemNotice.
        foreach (var gameNoticeInfo in DB.GetItems<GameNoticeInfo>())
        {
            var gameNotice = DBUtils.LoadPrefab<GameNotice>(gameNoticeInfo).Clone();
            gameNotice.transform.ResetPRS(transform);
            gameNotice.Init(this);
            // Dictionary.Add throws if the same info entry appears twice.
            _gameNotices.Add(gameNoticeInfo, gameNotice);
        }
    }

    public ItemNotice GetItemNotice(ItemNoticeInfo item)
    {
        return _itemNotices.GetValue(item);
    }

    public GameNotice GetGameNotice(GameNoticeInfo item)
    {
        return _gameNotices.GetValue(item);
    }
}

}
