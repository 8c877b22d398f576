/*
 * Database record for one main quest: its division, its index and its reward case.
 */
namespace Vellatix.Dirt
{
	public class MainQuestInfo : DBItem
	{
		[NotNullField]
		[DBItemMetaField]
		public GameDivisionInfo	divisionInfo;
		[DBItemMetaField]
		public int				index;
		[NotNullField]
		[DBItemMetaField]
		public GameCaseInfo		rewardInfo;
	}
}
