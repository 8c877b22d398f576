/*
 * Exposes a profile quest to the GUI with three actions, claim reward, skip and start custom
 * action, each handed to the ProfileQuests module with the same quest item. canSkip comes from the
 * quest, and hasCustomAction comes from its quest type.
 */
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt.Views {
    /// <summary>
    /// View for quest data in gui.
    /// </summary>
    public class GUIItemViewProfileQuestData: GUIItemViewIQuestData {
        /// <summary>
        /// new hides the base questData, so every action below passes the ProfileQuestData item
        /// itself to the module.
        /// </summary>
        public new ProfileQuestData questData {
            get {
                return this.GetItem<ProfileQuestData>();
            }
        }

        public bool canSkip {
            get {
                return this.questData.canSkip;
            }
        }

        /// <summary>
        /// Checks whether is custom action required for quest completion.
        /// </summary>
        public bool hasCustomAction {
            get {
                return this.questType.hasCustomAction;
            }
        }


        public void ClaimReward() {
            ProfileQuests module = AppModules.GetInstance<ProfileQuests>();
            module.ClaimReward(this.questData);
        }

        public void SkipQuest() {
            ProfileQuests module = AppModules.GetInstance<ProfileQuests>();
            module.SkipQuest(this.questData);
        }

        public void CustomQuestAction() {
            ProfileQuests module = AppModules.GetInstance<ProfileQuests>();
            module.StartCustomAction(this.questData);
        }
    }
}
