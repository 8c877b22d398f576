/*
 * Tracks whether one tutorial quest group is done, based on the player's server profile. Reload
 * must run before completed has meaning; until then it is false.
 */
using Vellatix.Dirt;
using Vellatix.Json;

namespace Vellatix.Dirt {
    public class TutorialQuestGroupEntry: DBItemEntry<TutorialQuestGroupInfo>, ICompletableEntry {
        private bool _completed;


        public TutorialQuestGroupEntry(TutorialQuestGroupInfo info): base(info) {
        }

        ICompletable ICompletableEntry.info {
            get { return this.info; }
        }

        bool ICompletableEntry.completed {
            get { return this._completed; }
        }

        public void Reload(ServerProfileData data) {
            int index = data.GetInt32("tutorialQuestIndex");
            bool tutorialQuestsCompleted = data.GetBool("tutorialQuestsCompleted");

            // A group counts as done once the tutorial index has passed it or all tutorials are
            // finished. For example, index 3 completes groups 0 to 2 but not group 3.
            this._completed = tutorialQuestsCompleted || index > this.info.index;
        }
    }
}
