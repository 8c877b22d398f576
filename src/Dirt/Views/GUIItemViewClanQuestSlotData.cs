/*
 * Exposes a clan quest slot to the GUI: experience, whether its reward can be claimed, and a claim
 * action, all read from the slot item the view holds. While enabled, it refreshes through
 * OnBehaviourUpdated whenever ClanQuests raises questChanged.
 */
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt.Views {
    /// <summary>
    /// View for clan quest slot data in gui.
    /// </summary>
    public class GUIItemViewClanQuestSlotData: GUIItemViewIQuestData {
        public ClanQuestSlotData slotData {
            get {
                return this.GetItem<ClanQuestSlotData>();
            }
        }

        public int rewardExperience {
            get {
                return this.slotData.rewardExperience;
            }
        }

        public bool canClaim {
            get {
                return this.slotData.canClaim;
            }
        }

        public void Claim() {
            this.slotData.ClaimReward();
        }

        private void OnEnable() {
            ClanQuests.questChanged += new System.Action(this.OnBehaviourUpdated);
        }

        private void OnDisable() {
            // A new delegate for the same method and target compares equal, so this removes the
            // handler that OnEnable added.
            ClanQuests.questChanged -= new System.Action(this.OnBehaviourUpdated);
        }
    }
}
