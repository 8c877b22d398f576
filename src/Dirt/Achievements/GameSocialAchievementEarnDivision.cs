/*
 * Reports the player's rank division, computed from the profile rating, as this achievement's
 * progress value.
 */
using UnityEngine;
using Vellatix.Json;
		
namespace Vellatix.Dirt.Achievements
{
	public class GameSocialAchievementEarnDivision: GameSocialAchievement
	{
		public override int GetProgress()
		{
			var rating = Profile.instance.rating;
			
			var division = PlayerRankUtils.GetIndex(PlayerRankUtils.GetDivision(rating));
			
			return division;
		}
	}
}
