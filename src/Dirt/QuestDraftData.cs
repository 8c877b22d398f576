/*
 * Serializable template for a quest within a group: its type, step count, skip flag and reward
 * case.
 */
using Vellatix.Json;

namespace Vellatix.Dirt
{
	[System.Serializable]
	public class QuestDraftData
	{
		[NotNullField]
		[DBItemMetaField]
		public QuestTypeInfo	questType;
		[DBItemMetaField]
		public int				totalSteps;
		[DBItemMetaField]
		public bool				canSkip;
		[DBItemMetaField]
		[NotNullField]
		public GameCaseInfo		rewardInfo;
	}
}
