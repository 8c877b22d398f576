/*
 * Holds a main quest loaded from the server: a target division and a reward. Progress is computed
 * when read: total steps are the rating for the division and current steps are the player's
 * highest rating.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public class MainQuestData: ServerItem, IQuestBaseData {
        public GameDivisionInfo divisionInfo;
        public CustomRewardData rewardData;


        int IQuestBaseData.totalSteps {
            get { return PlayerRankUtils.GetRating(this.divisionInfo); }
        }

        int IQuestBaseData.currentSteps {
            // This is read from the profile on every access and not stored, so progress follows
            // the player without a reload.
            get { return Profile.instance.maxRating; }
        }

        CustomRewardData IQuestBaseData.rewardData {
            get { return this.rewardData; }
        }

        public override void Reload(IDictionary<string, object> jsonObject) {
            this.divisionInfo = jsonObject.GetDBItem<GameDivisionInfo>("division");
            this.rewardData = QuestUtils.ParseQuestReward(jsonObject);
        }
    }
}
