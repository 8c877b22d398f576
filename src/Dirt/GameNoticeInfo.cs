/*
 * Database entry naming a prefab whose component is a GameNotice.
 */
using UnityEngine;

namespace Vellatix.Dirt {

[DBPrefab(typeof(GameNotice))]
public class GameNoticeInfo : DBItem
{
}

}
