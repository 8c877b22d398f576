/*
 * Shows a main quest: the division it targets and a claim action handed to the MainQuest module.
 * questData hides the base property with the concrete type, while the base progress members still
 * read through IQuestBaseData.
 */
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt.Views {
    /// <summary>
    /// View for quest data in gui.
    /// </summary>
    public class GUIItemViewMainQuestData: GUIItemViewIQuestBaseData {
        public new MainQuestData questData {
            get {
                return this.GetItem<MainQuestData>();
            }
        }

        public GameDivisionInfo divisionInfo {
            get {
                return this.questData.divisionInfo;
            }
        }


        public void Claim() {
            MainQuest module = AppModules.GetInstance<MainQuest>();
            module.ClaimMainQuestReward(DB.GetItems<MainQuestInfo>().FirstOrDefault(q => q.divisionInfo == this.questData.divisionInfo));
        }
    }
}
