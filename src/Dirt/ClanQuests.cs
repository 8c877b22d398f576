/*
 * Keeps the clan's active quests and claimable quest rewards in step with the clan data. When
 * Clans raises reloadClandData, each JSON list is pushed into the shared ServerItems store, read
 * back as typed objects, ordered by createdAt and announced through questChanged so views redraw.
 * ClaimReward sends a server command; on success it replaces the current clan with the returned
 * data, and in every case it shows the reward.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt
{
    using System;

    using Vellatix.Json;

    using UnityEngine;

    public class ClanQuests : MonoBehaviour
    {
        [NotNullField]
        public GameServerCommandInfo claimQuestRewardCommand;

        private List<ClanQuestData> _quests = new List<ClanQuestData>();

        private List<ClanQuestRewardData> _questRewards = new List<ClanQuestRewardData>();

        public static event Action questChanged;

        public List<ClanQuestData> quests
        {
            get
            {
                return this._quests;
            }
        }

        public List<ClanQuestRewardData> questRewards
        {
            get
            {
                return this._questRewards;
            }
        }

        private void OnEnable()
        {
            Clans.reloadClandData += this.OnReloadClandData;
        }

        private void OnDisable()
        {
            Clans.reloadClandData -= this.OnReloadClandData;
        }

        /// <summary>
        /// A null clanData, meaning no clan, is turned into empty sequences so both lists go
        /// through the same reload. questChanged fires in both cases, after both lists are updated.
        /// </summary>
        private void OnReloadClandData(IDictionary<string, object> clanData)
        {
            if (clanData != null)
            {
                this.ReloadQuests(clanData.GetChildren("quests"));
                this.ReloadQuestRewards(clanData.GetChildren("questRewards"));
            }
            else
            {
                this.ReloadQuests(ArrayUtils.EmptyArray<IDictionary<string, object>>());
                this.ReloadQuestRewards(ArrayUtils.EmptyArray<IDictionary<string, object>>());
            }

            CommonUtils.SafeInvoke(questChanged);
        }

        public void ReloadQuests(IEnumerable<IDictionary<string, object>> dataList)
        {
            // The store must be updated before GetItems reads it back, or _quests would be built
            // from the previous data.
            ServerItems.SetItems<ClanQuestData>(dataList);
            this._quests.SetItems(ServerItems.GetItems<ClanQuestData>());
            this._quests.Sort(q => q.createdAt);
        }

        public void ReloadQuestRewards(IEnumerable<IDictionary<string, object>> dataList)
        {
            ServerItems.SetItems<ClanQuestRewardData>(dataList);
            this._questRewards.SetItems(ServerItems.GetItems<ClanQuestRewardData>());
            this._questRewards.Sort(q => q.createdAt);
        }

        public void ClaimReward(ClanQuestRewardData rewardData)
        {
            Vellatix.Server.ServerCommand command = GameServer.instance.CreateCommand(this.claimQuestRewardCommand);
            command.data.Set("rewardId", rewardData.id);
            // The callback is assigned before start, so it is in place when the command completes.
            // The result flag gates only the clan refresh; the reward display is requested whether
            // or not the flag is set.
            command.callback = () =>
                {
                    if (command.GetResultFlag())
                    {
                        AppModules.GetInstance<Clans>().SetCurrentClan(command.result);
                    }

                    AppModules.GetInstance<Rewards>().ShowRewardDataFromCommand(command);
                };
            command.start();
        }
    }
}
