/*
 * Database item for rides, linked to the Ride prefab by its DBPrefab attribute.
 */
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt {
[DBPrefab(typeof(Ride))]
public class RideInfo : DBItem {}
}
