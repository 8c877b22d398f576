using System.Collections.Generic;
using Vellatix.Collections;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public static class QuestUtils
	{
		public static float	GetSecondsBeforeStart( this IQuestData questData )
		{
			return SyncTime.serverTimer.GetLeftSeconds( questData.startedAt );
		}

		public static bool	IsStarted( this IQuestData questData )
		{
			return questData.GetSecondsBeforeStart() <= 0f;
		}

		public static float	GetSecondsBeforeFinish( this IQuestData questData )
		{
			return SyncTime.serverTimer.GetLeftSeconds( questData.finishedAt );
		}

		public static bool	IsFinished( this IQuestData questData )
		{
			return questData.GetSecondsBeforeFinish() <= 0f;
		}

		/// <summary>
		/// The quest's reward item and count from its "rewardData" object ({"item": ..., "count": ...});
		/// null when the quest has none.
		/// </summary>
		public static CustomRewardData	ParseQuestReward( IDictionary<string, object> jsonObject )
		{
			return jsonObject.GetDecoding<CustomRewardData>( "rewardData", null );
		}
	}
}
