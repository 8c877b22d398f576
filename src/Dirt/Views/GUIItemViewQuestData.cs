/*
 * Item view for a profile quest that adds its skip flag and forwards reward claims to
 * ProfileQuests.
 */
using Vellatix.Collections;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewQuestData : GUIItemViewIQuestData
	{
		public ProfileQuestData questData => GetItem<ProfileQuestData>();
		public bool canSkip => questData.canSkip;

		public void ClaimReward()
		{
			AppModules.GetInstance<ProfileQuests>().ClaimReward( questData );
		}
	}
}
