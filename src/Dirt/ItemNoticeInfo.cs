/*
 * Database entry naming the prefab of an ItemNotice that GameNotices instantiates.
 */
using UnityEngine;

namespace Vellatix.Dirt {
[DBPrefab(typeof(ItemNotice))]
public class ItemNoticeInfo : DBItem
{
}

}
