/*
 * Links one game achievement to its identifier on one social platform.
 */
using UnityEngine;
		
namespace Vellatix.Dirt
{
	public class SocialAchievementKeyInfo: DBItem
	{
		[NotNullField]
		public GameSocialAchievementInfo achievement;
		[NotNullField]
		public GameSocialPlatformInfo socialPlatform;
		[NotNullField][NotEmptyFiled]
		public string platformKey;

	}
}
