/*
 * Database entry naming the prefab of a GameServer implementation.
 */
using UnityEngine;

namespace Vellatix.Dirt {
[DBPrefab(typeof(GameServer))]
public class GameServerInfo : DBItem
{
}

}
