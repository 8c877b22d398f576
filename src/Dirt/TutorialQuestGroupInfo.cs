/*
 * Describes a tutorial quest group ordered by index. Its completion entry is fetched from the
 * ProfileQuests module.
 */
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt {
    public class TutorialQuestGroupInfo: DBItem, ICompletable, IUnique {
        [DBItemMetaField]
        public int index;


        ICompletableEntry ICompletable.GetEntry() {
            return AppModules.GetInstance<ProfileQuests>().GetEntry(this);
        }

        string IUnique.name {
            get { return base.name; }
        }
    }
}
