/*
 * Client copy of one clan quest as the server sends it. Reload overwrites every field from a JSON
 * dictionary. The explicit IQuestData properties expose only the part shared with other quest
 * kinds, so createdAt, rewardExperience and rewardData are reached only through the class itself.
 * ClanQuests builds these objects through ServerItems and orders them by createdAt.
 */
namespace Vellatix.Dirt
{
    using System.Collections.Generic;
    using System;

    using Vellatix.Json;

    public class ClanQuestData : ServerItem, IQuestData
    {
        /// <summary>
        /// Used by ClanQuests to order the quest list; it is not part of IQuestData.
        /// </summary>
        public DateTime createdAt;

        public DateTime startedAt;

        public DateTime finishedAt;

        public QuestTypeInfo questType;

        public int totalSteps;

        public int rewardExperience;

        public int currentSteps;

        public GameCaseInfo reward;

        public CustomRewardData rewardData;

        QuestTypeInfo IQuestData.questType
        {
            get
            {
                return this.questType;
            }
        }

        DateTime IQuestData.startedAt
        {
            get
            {
                return this.startedAt;
            }
        }

        DateTime IQuestData.finishedAt
        {
            get
            {
                return this.finishedAt;
            }
        }

        int IQuestData.totalSteps
        {
            get
            {
                return this.totalSteps;
            }
        }

        int IQuestData.currentSteps
        {
            get
            {
                return this.currentSteps;
            }
        }

        GameCaseInfo IQuestData.reward
        {
            get
            {
                return this.reward;
            }
        }

        public override void Reload(IDictionary<string, object> jsonObject)
        {
            this.createdAt = jsonObject.GetDateTime("createdAt");
            this.startedAt = jsonObject.GetDateTime("startedAt");
            this.finishedAt = jsonObject.GetDateTime("finishedAt");
            this.questType = jsonObject.GetDBItem<QuestTypeInfo>("questType");
            this.totalSteps = jsonObject.GetInt32("totalSteps");
            this.rewardExperience = jsonObject.GetInt32("rewardExperience");
            this.reward = jsonObject.GetDBItem<GameCaseInfo>("reward");
            this.currentSteps = jsonObject.GetInt32("currentSteps");
            // The custom reward is parsed from the whole quest object rather than from one key, so
            // QuestUtils sees every field read above.
            this.rewardData = QuestUtils.ParseQuestReward(jsonObject);
        }
    }
}
