/*
 * Database record for a league: its index and a per-place rating array.
 */
using Vellatix.Json;
using Vellatix.NGUI;
using UnityEngine;

namespace Vellatix.Dirt
{
	[DBText("Title")]
	public class GameLeagueInfo : DBItem
	{
		[DBItemMetaField]
		public int	index;

		[Header("Server data")]
		[NotNullField]
		[DBItemMetaField]
		public int[]	ratingPerPlace;
	}
}
