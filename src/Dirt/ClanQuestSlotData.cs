/*
 * Wraps either a running clan quest or a finished quest's reward in one read-only quest record for
 * the quest views. The constructor that is called decides which of questData and questRewardData
 * is set, and the other stays null. canClaim reports which form was used, and ClaimReward passes
 * the stored reward to the ClanQuests module. Both quest interfaces read the same readonly fields
 * through explicit members.
 */
using System;
using Vellatix.Dirt;

namespace Vellatix.Dirt {
    /// <summary>
    /// Represents clan quest slot and slot reward data.
    /// </summary>
    public class ClanQuestSlotData: IQuestData, IQuestBaseData {
        /// <summary>
        /// Clan quest data.
        /// </summary>
        public readonly ClanQuestData questData;

        /// <summary>
        /// Clan quest reward data.
        /// </summary>
        public readonly ClanQuestRewardData questRewardData;


        /// <summary>
        /// Quest type info.
        /// </summary>
        public readonly QuestTypeInfo questType;

        /// <summary>
        /// Start date-time.
        /// </summary>
        public readonly DateTime startedAt;

        /// <summary>
        /// End date-time.
        /// </summary>
        public readonly DateTime finishedAt;

        /// <summary>
        /// Total steps to quest completion.
        /// </summary>
        public readonly int totalSteps;

        /// <summary>
        /// Current steps to quest completion.
        /// </summary>
        public readonly int currentSteps;

        /// <summary>
        /// Player quest reward data.
        /// </summary>
        public readonly CustomRewardData rewardData;

        /// <summary>
        /// Experience given on quest completion.
        /// </summary>
        public readonly int rewardExperience;


        /// <summary>
        /// Running-quest form: copies steps, reward, times and experience from the quest and leaves
        /// questRewardData null, so canClaim is false.
        /// </summary>
        public ClanQuestSlotData(ClanQuestData questData) {
            this.questData = questData;

            this.questType = questData.questType;
            this.totalSteps = questData.totalSteps;
            this.currentSteps = questData.currentSteps;
            this.rewardData = questData.rewardData;

            this.startedAt = questData.startedAt;
            this.finishedAt = questData.finishedAt;

            this.rewardExperience = questData.rewardExperience;
        }

        /// <summary>
        /// Reward form: currentSteps is set to totalSteps, so a 10-step quest reads 10 of 10 and
        /// shows as complete. startedAt and finishedAt keep default(DateTime), and rewardExperience
        /// keeps 0.
        /// </summary>
        public ClanQuestSlotData(ClanQuestRewardData questRewardData) {
            this.questRewardData = questRewardData;

            this.questType = questRewardData.questType;
            this.totalSteps = questRewardData.totalSteps;
            this.currentSteps = questRewardData.totalSteps;
            this.rewardData = questRewardData.rewardData;
        }


        /// <summary>
        /// Explicit interface members forward to the readonly fields, so views typed to IQuestData
        /// or IQuestBaseData see the same values as direct readers.
        /// </summary>
        QuestTypeInfo IQuestData.questType {
            get { return this.questType; }
        }

        System.DateTime IQuestData.startedAt {
            get { return this.startedAt; }
        }

        System.DateTime IQuestData.finishedAt {
            get { return this.finishedAt; }
        }

        int IQuestData.totalSteps {
            get { return this.totalSteps; }
        }

        int IQuestData.currentSteps {
            get { return this.currentSteps; }
        }

        GameCaseInfo IQuestData.reward {
            get { return this.questData != null ? this.questData.reward : this.questRewardData.reward; }
        }

        int IQuestBaseData.totalSteps {
            get { return this.totalSteps; }
        }

        int IQuestBaseData.currentSteps {
            get { return this.currentSteps; }
        }

        CustomRewardData IQuestBaseData.rewardData {
            get { return this.rewardData; }
        }

        /// <summary>
        /// Determine can reward be claimed.
        /// </summary>
        public bool canClaim {
            get { return this.questRewardData != null; }
        }

        /// <summary>
        /// This only has meaning when canClaim is true. For a running-quest slot, the null
        /// questRewardData is passed to the module.
        /// </summary>
        public void ClaimReward() {
            ClanQuests module = AppModules.GetInstance<ClanQuests>();
            module.ClaimReward(this.questRewardData);
        }
    }
}
