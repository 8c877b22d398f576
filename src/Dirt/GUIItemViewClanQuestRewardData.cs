/*
 * List item view over a ClanQuestRewardData. It exposes the quest type, step counts and reward
 * case for binding, and forwards the claim button to the ClanQuests module.
 */
namespace Vellatix.Dirt
{
    public class GUIItemViewClanQuestRewardData : GUIItemView
    {
        public ClanQuestRewardData rewardData
        {
            get
            {
                return this.GetItem<ClanQuestRewardData>();
            }
        }

        public QuestTypeInfo questType
        {
            get
            {
                return this.rewardData.questType;
            }
        }

        public int totalSteps
        {
            get
            {
                return this.rewardData.totalSteps;
            }
        }

        /// <summary>
        /// Reward records carry no progress count, so progress is reported as totalSteps, which
        /// reads as a fully completed quest (for example 5 of 5).
        /// </summary>
        public int currentSteps
        {
            get
            {
                return this.totalSteps;
            }
        }

        public GameCaseInfo reward
        {
            get
            {
                return this.rewardData.reward;
            }
        }

        public void ClaimReward()
        {
            AppModules.GetInstance<ClanQuests>().ClaimReward(this.rewardData);
        }
    }
}
