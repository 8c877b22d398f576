/*
 * Keeps one GameCaseSlotEntry per slot item from the database. The entries are built in Awake and
 * refreshed from the server profile through IProfileLoader.Reload. Each slot action sends a
 * configured game server command carrying the slot. Claiming and paid unlocking show the rewards
 * from that command, and the skip-timer path routes its command through the GameAds module. Case
 * reward descriptions come from a static CachedQueries instance shared by every GameCases.
 */
using UnityEngine;
using System.Collections.Generic;
using Vellatix;
using Vellatix.Server;
using Vellatix.Json;
using Vellatix.Dirt.Ads;

namespace Vellatix.Dirt
{
	public class GameCases : MonoBehaviour, IProfileLoader
	{
		private Dictionary<GameCaseSlotInfo, GameCaseSlotEntry> _caseSlots = new Dictionary<GameCaseSlotInfo, GameCaseSlotEntry> ();
		[NotNullField]
		public GameServerCommandInfo startFreeUnlockSlotCommand;
		[NotNullField]
		public GameServerCommandInfo claimSlotCommand;
		[NotNullField]
		public GameServerCommandInfo unlockSlotCommand;
		
		public bool canStartUnlockSlot
		{
			// True only when no slot is unlocking; it is also true when there are no slots at all.
			get { return _caseSlots.All (p=>!p.Value.unlocking); }
		}
		public bool hasEmptySlot
		{
			get { return _caseSlots.Any (s=>!s.Value.hasCase); }
		}

		void Awake ()
		{
			// Dictionary.Add throws if the same slot item comes back twice.
			foreach (var slotInfo in DB.GetItems<GameCaseSlotInfo> ()) {
				_caseSlots.Add (slotInfo, new GameCaseSlotEntry (slotInfo));
			}
		}
		
		public GameCaseSlotEntry GetSlotEntry (GameCaseSlotInfo item)
		{
			return _caseSlots.GetValue (item);
		}

		public void ClaimCaseSlotReward (GameCaseSlotInfo item)
		{
			var command = GameServer.instance.CreateCommand (claimSlotCommand);
			command.data.Set ("item", item);
			// The lambda captures command, so the reward display reads this same command.
			command.callback = () => AppModules.GetInstance<Rewards> ().ShowRewardDataFromCommand (command);
			command.start ();
		}
		public void StartUnlockSlot (GameCaseSlotInfo item)
		{
			var command = GameServer.instance.CreateCommand (startFreeUnlockSlotCommand);
			command.data.Set ("item", item);
			command.start ();
		}
		public void PayAndUnlockSlot (GameCaseSlotInfo item)
		{
			var command = GameServer.instance.CreateCommand (unlockSlotCommand);
			command.data.Set ("item", item);
			command.callback = () => AppModules.GetInstance<Rewards> ().ShowRewardDataFromCommand (command);
			command.start ();
		}


		public void UseSkipTimerAds (GameCaseSlotInfo item)
		{
			var slotEntry = GetSlotEntry (item);
			if (!slotEntry.hasCase) {
				Debug.LogError ("No case in slot");
				return;
			}
			var ads = slotEntry.gameCaseInfo.skipTimerAds;
			if (ads == null) {
				Debug.LogError ("No skip timer ads in case");
				return;
			}
			// The command is not started here but handed to ShowAds with the ad target. Unlike the
			// other actions, it sends the slot's name.
			var command = GameServer.instance.CreateCommand (ads.commandInfo);
			command.data.Set ("item", item.name);
			command.callback = () => AppModules.GetInstance<Rewards> ().ShowRewardDataFromCommand (command);
			AppModules.GetInstance<GameAds> ().ShowAds (ads, command);
		}

		void IProfileLoader.Reload (bool reset, ServerProfileData data)
		{
			_caseSlots.ForEach (p => p.Value.Reload (data));
		}
		
		private static CachedQueries _queries = new CachedQueries();
		public static RewardDescription GetCaseRewardDescription (GameCaseInfo gameCaseInfo)
		{
			return _queries.Query (gameCaseInfo, RewardDescriptionUtils.CreateCaseRewardDescription);
		}
	}
}
