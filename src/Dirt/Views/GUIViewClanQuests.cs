/*
 * Clan quest screen view that reads active quests and claimable rewards from the ClanQuests
 * module. Both lists come in the module's createdAt order, the first entry of each is exposed as
 * the current one, and slots merges the two into one list for display. The view redraws on
 * questChanged.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt.Views
{
    using UnityEngine;

    public class GUIViewClanQuests : GUIView
    {
        public ClanQuests module
        {
            get
            {
                return AppModules.GetInstance<ClanQuests>();
            }
        }

        public List<ClanQuestData> quests
        {
            get
            {
                return this.module.quests;
            }
        }

        public bool hasQuest
        {
            get
            {
                return this.quests.Any();
            }
        }

        public ClanQuestData currentQuest
        {
            get
            {
                // Null when there are no quests.
                return this.quests.ElementAtOrDefault(0);
            }
        }

        public List<ClanQuestRewardData> questRewards
        {
            get
            {
                return this.module.questRewards;
            }
        }

        public bool hasQuestReward
        {
            get
            {
                return this.questRewards.Any();
            }
        }

        public ClanQuestRewardData currentQuestReward
        {
            get
            {
                // Null when no reward is waiting to be claimed.
                return this.questRewards.ElementAtOrDefault(0);
            }
        }

        public List<ClanQuestSlotData> slots
        {
            get
            {
                // Builds a new list on every read, rewards first and then quests; with 2 rewards
                // and 1 quest, the quest lands at index 2.
                var slots = this.questRewards.Select(r => new ClanQuestSlotData(r)).ToList();
                slots.AddRange(this.quests.Select(q => new ClanQuestSlotData(q)));
                return slots;
            }
        }

        private void OnEnable()
        {
            ClanQuests.questChanged += this.OnBehaviourUpdated;
        }

        private void OnDisable()
        {
            ClanQuests.questChanged -= this.OnBehaviourUpdated;
        }
    }
}
