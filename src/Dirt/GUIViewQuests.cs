/*
 * View over the profile's quests that reports the quest starting soonest among those not yet
 * started, and the seconds until it starts.
 */
using System.Linq;
using Vellatix.Collections;

namespace Vellatix.Dirt
{
	public class GUIViewQuests : GUIView
	{
		public ProfileQuests		profileQuestsModule { get { return AppModules.GetInstance<ProfileQuests>(); } }
		public SelectionCollection<ProfileQuestData>	profileQuests					{ get { return profileQuestsModule.quests; } }
		/// <summary>
		/// Filters to quests whose start time is still ahead, then picks the one with the fewest
		/// seconds left.
		/// </summary>
		public ProfileQuestData nextQuest => profileQuests.Where( q => !q.IsStarted() ).MinElementOrDefault( QuestUtils.GetSecondsBeforeStart );
		public bool				waitForNextQuest { get { return nextQuest != null; } }
		public float			secondsBeforeNextQuest { get { return nextQuest.SafeGet( QuestUtils.GetSecondsBeforeStart ); } }
	}
}
