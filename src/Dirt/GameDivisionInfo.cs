/*
 * Database record for one ranked division: its league, index and local index, rating and drop
 * rating values, season rewards and minBot and maxBot values, each marked as a meta field.
 */
using UnityEngine;
using Vellatix.Json;
using Vellatix.NGUI;

namespace Vellatix.Dirt
{
	[DBTextureInfo( "Icon" )]
	[DBSprite("Sprite")]
	public class GameDivisionInfo : DBItem
	{
		[Header("Server data")]
		[NotNullField]
		[DBItemMetaField]
		public GameLeagueInfo	leagueInfo;
		[DBItemMetaField]
		public int				index;
		[DBItemMetaField]
		public int				localIndex;
		[DBItemMetaField]
		public int				rating;
		[DBItemMetaField]
		public int				dropRating;
		[NotNullField]
		[DBItemMetaField]
		public CustomRewardData[] seasonRewards;
		[DBItemMetaField]
		public float			minBot;
		[DBItemMetaField]
		public float			maxBot;
	}
}
