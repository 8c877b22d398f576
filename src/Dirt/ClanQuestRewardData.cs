/*
 * Server record of a finished clan quest whose reward can be claimed. Reload fills it from JSON
 * the same way ClanQuestData does, without the progress and timing fields. Its inherited id is
 * what ClanQuests.ClaimReward sends as rewardId.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    using System;

    using Vellatix.Json;

    public class ClanQuestRewardData : ServerItem
    {
        public DateTime createdAt;

        public QuestTypeInfo questType;

        public int totalSteps;

        public GameCaseInfo reward;

        public CustomRewardData rewardData;

        public override void Reload(IDictionary<string, object> jsonObject)
        {
            this.createdAt = jsonObject.GetDateTime("createdAt");
            this.reward = jsonObject.GetDBItem<GameCaseInfo>("reward");
            this.questType = jsonObject.GetDBItem<QuestTypeInfo>("questType");
            this.totalSteps = jsonObject.GetInt32("totalSteps");
            this.rewardData = QuestUtils.ParseQuestReward(jsonObject);
        }
    }
}
