/*
 * Exposes any IQuestBaseData item to the GUI: its reward, its step counts and the progress derived
 * from them. progress is currentSteps over totalSteps, clamped to 0..1. progressPercent floors it
 * to a whole percent, and completed is true once progress reaches 1.
 */
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt.Views {
    /// <summary>
    /// View for quest data in gui.
    /// </summary>
    public class GUIItemViewIQuestBaseData: GUIItemView {
        public IQuestBaseData questData {
            get {
                return this.GetItem<IQuestBaseData>();
            }
        }

        public CustomRewardData rewardData {
            get {
                return this.questData.rewardData;
            }
        }

        public int totalSteps {
            get {
                return this.questData.totalSteps;
            }
        }

        public int currentSteps {
            get {
                return this.questData.currentSteps;
            }
        }

        public float progress {
            get {
                // InverseLerp clamps, so 7 of 10 gives 0.7 and 12 of 10 gives 1. With totalSteps 0
                // it returns 0, so that quest never reads as completed.
                return Mathf.InverseLerp(0f, this.totalSteps, this.currentSteps);
            }
        }

        public int progressPercent {
            get {
                // Flooring turns 0.999 into 99, so 100 shows only when progress is exactly 1.
                return Mathf.FloorToInt(this.progress * 100f);
            }
        }

        public bool completed {
            get {
                return this.progress >= 1f;
            }
        }
    }
}
