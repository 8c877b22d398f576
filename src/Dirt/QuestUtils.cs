using Vellatix.Collections;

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
	}
}
