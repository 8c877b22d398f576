/*
 * Achievement database entry linked to its progress prefab; maxValue is the progress counted as
 * complete.
 */
using UnityEngine;
		
namespace Vellatix.Dirt
{
	[DBPrefab(typeof(GameSocialAchievement))]
	public class GameSocialAchievementInfo: DBItem
	{
		public int maxValue;
	}
}
