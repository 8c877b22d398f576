/*
 * Reports the number of bought rider suits as this achievement's progress.
 */
using UnityEngine;
using Vellatix.Json;
using System.Linq;
		
namespace Vellatix.Dirt.Achievements
{
	public class GameSocialAchievementSuits: GameSocialAchievement
	{
		public override int GetProgress()
		{
			return DB.GetItems<RiderSuitInfo>().Count(BuyableUtils.IsBought);
		}
	}
}
