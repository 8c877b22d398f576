using UnityEngine;
using Vellatix.Json;
using Zenject;
		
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
