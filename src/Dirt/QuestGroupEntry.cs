/*
 * Runtime state for one quest group that sets its completed flag from profile data on each reload;
 * non-tutorial groups are always reset to not completed.
 */
using Vellatix.Collections;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class QuestGroupEntry : DBItemEntry<QuestGroupInfo>, ICompletableEntry
	{
		private bool _completed;

		public QuestGroupEntry( QuestGroupInfo info ) : base( info ) { }

		ICompletable ICompletableEntry.info => info;
		bool ICompletableEntry.completed => _completed;

		public void Reload( ServerProfileData data )
		{
			if ( !this.info.tutorial )
			{
				_completed = false;

				return;
			}

			int		tutorialQuestIndex = data.GetInt32( "tutorialQuestIndex" );
			bool	tutorialQuestsCompleted = data.GetBool( "tutorialQuestsCompleted" );

			// For example, at tutorial index 3, groups with index 0 to 2 are completed; the
			// all-done flag completes every tutorial group.
			_completed = ( tutorialQuestsCompleted || tutorialQuestIndex > info.index );
		}
	}
}
