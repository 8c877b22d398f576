/*
 * Holds one case slot's server state, set by Reload: the case, whether its free timer runs, and
 * when it started. Progress, time left and price are derived from that state and the case's
 * freeUnlockTimer on each read.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
	public class GameCaseSlotEntry : DBItemEntry<GameCaseSlotInfo>
	{
		public GameCaseInfo gameCaseInfo;
		public bool unlocking;
		public System.DateTime unlockStartedAt;
		/// <summary>
		/// The same instance is refilled on every read of unlockPrice, so a held reference changes
		/// on the next read.
		/// </summary>
		private PaymentData _unlockPrice;

		public GameCaseSlotEntry (GameCaseSlotInfo info) : base (info)
		{
			_unlockPrice = new PaymentData ();
		}
	
		public bool hasCase
		{
			get { return gameCaseInfo != null; }
		}
		public bool caseUnlocked
		{
			get { return unlockProgress >= 1.0f; }
		}


		public float unlockTimeElapsed
		{
			get { return SyncTime.GetElapsedSeconds (unlockStartedAt); }
		}
		public float unlockProgress
		{
			// Elapsed time over the timer, clamped to 0..1: 900 s of a 3600 s timer gives 0.25.
			// The result is 0 without a case or a running timer.
			get { return !hasCase || !unlocking ? 0.0f : Mathf.InverseLerp (0, gameCaseInfo.freeUnlockTimer, unlockTimeElapsed); }
		}
		public float unlockTimeLeft
		{
			get { return !hasCase || !unlocking ? 0.0f : Mathf.Max (0, gameCaseInfo.freeUnlockTimer - unlockTimeElapsed); }
		}
		public PaymentData unlockPrice
		{
			get { 
				RefreshPrice ();
				return _unlockPrice; 
			}
		}


		private void ResetPrice ()
		{
			_unlockPrice.gameResource = null;
			_unlockPrice.count = 0;
		}
		private void RefreshPrice ()
		{
			if (hasCase) {
				var fullPrice = gameCaseInfo.unlockFullPrice;
				_unlockPrice.gameResource = fullPrice.gameResource;
				// Price falls with progress and rounds up: a full price of 40 at progress 0.26
				// gives ceil(29.6) = 30, so it reaches 0 only at full progress.
				_unlockPrice.count = Mathf.CeilToInt (Mathf.Lerp (fullPrice.count, 0, unlockProgress));
			} else
				ResetPrice ();
		}

		public void Reload (ServerProfileData data)
		{
			gameCaseInfo = data.GetDBItem<GameCaseInfo> (GetItemKey ("case"));
			unlocking = data.GetBool (GetItemKey ("unlocking"));
			unlockStartedAt = data.GetDateTime (GetItemKey ("unlockStartedAt"));
		}
	}
}
