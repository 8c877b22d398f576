/*
 * Slot view that forwards reads and actions to the GameCases module for its slot item. Each
 * property looks up the module and the slot entry again on every read, so it shows the entry's
 * current state after profile reloads.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewGameCaseSlotInfo : GUIItemView
	{
		public GameCaseSlotInfo info
		{
			get { return GetItem<GameCaseSlotInfo>(); }
		}
		public GameCaseSlotEntry entry
		{
			get { return AppModules.GetInstance<GameCases>().GetSlotEntry(info); }
		}
		public GameCaseInfo caseInfo
		{
			get { return entry.gameCaseInfo; }
		}
		public bool hasCase
		{
			get { return caseInfo != null; }
		}
		public bool unlocking
		{
			get { return entry.unlocking; }
		}
		public float unlockProgress
		{
			get { return entry.unlockProgress; }
		}
		public float unlockTimeLeft
		{
			get { return entry.unlockTimeLeft; }
		}
		public float freeUnlockTimer
		{
			// Reports 0 when the slot is empty instead of reading a null case.
			get { return hasCase ? caseInfo.freeUnlockTimer : 0; }
		}
		public bool unlocked
		{
			get { return entry.caseUnlocked; }
		}
		public bool canStartUnlock
		{
			// Also requires that no slot anywhere is unlocking, per GameCases.canStartUnlockSlot.
			get { return hasCase && !unlocking && AppModules.GetInstance<GameCases>().canStartUnlockSlot; }
		}
		public PaymentData unlockPrice
		{
			get { return entry.unlockPrice; }
		}
		public void PayAndUnlockSlot()
		{
			AppModules.GetInstance<GameCases>().PayAndUnlockSlot(info);
		}
		public void StartUnlockSlot()
		{
			AppModules.GetInstance<GameCases>().StartUnlockSlot(info);
		}
		public void ClaimSlotReward()
		{
			AppModules.GetInstance<GameCases>().ClaimCaseSlotReward(info);
		}
		public void UseSkipTimerAds()
		{
			AppModules.GetInstance<GameCases>().UseSkipTimerAds(info);
		}
	}
}
