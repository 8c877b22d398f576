/*
 * Reports as achievement progress the integer stored in the server profile data under valueName,
 * or zero when there is no server profile or it is not logged in.
 */
using UnityEngine;
using Vellatix.Json;
		
namespace Vellatix.Dirt.Achievements
{
	public class GameSocialAchievementProfileValue: GameSocialAchievement
	{
		[NotNullField][NotEmptyFiled]
		public string valueName;

		public override int GetProgress()
		{
			var serverProfile = AppModules.GetInstance<ServerProfile>();

			if (serverProfile == null || !serverProfile.isLoggedIn)
				return 0;

			// A missing key also yields zero, the default passed here.
			return serverProfile.profileData.GetInt32(valueName, 0);
		}
	}
}
