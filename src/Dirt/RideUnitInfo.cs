using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Database item whose DBPrefab attribute ties it to the RideUnit type.
	/// </summary>
	[DBPrefab(typeof(RideUnit))]
	public class RideUnitInfo : DBItem
	{
	}
}
