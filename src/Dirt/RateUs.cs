/*
 * Decides when to ask the player for a rating. Asking needs a rate-us URL on the platform, no
 * completion flag, questions still left, enough sessions since the last ask, and a win streak of
 * at least winStreakToAsk. The ask count, last session and completion flag are loaded from this
 * module's DB item settings on App.reloadSettings and saved back on each mark. The win streak
 * lives only in memory.
 */
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class RateUs : MonoBehaviour
	{
		/// <summary>
		/// Entry i is the gap that must be exceeded before ask i + 1. With {2, 5}, the first ask
		/// needs more than 2 sessions since _lastAskedSession, which starts at 0.
		/// </summary>
		public int[] sessionsToAks;
		public int winStreakToAsk = 1;
		
		private DBItem _info;
		private int _currentWinStreak;
		
		private int _questionCount;
		private int _lastAskedSession;
		private bool _completed;
		
		private CurrentPlatformHelper _platformHelper;
				
		public bool platformHasRateUs
		{ get { return !string.IsNullOrEmpty(_platformHelper.rateUsUrl); } }
		
		public bool canAskMore
		{ get { return _questionCount < sessionsToAks.Length; } }
		
		public int currentSession
		{ get { return Profile.instance.localSessionsCount; } }
				
		public int sessionsFromLastQuestion
		{ get { return currentSession - _lastAskedSession; } }

		/// <summary>
		/// ElementAtOrDefault yields 0 past the array's end, but canAskMore already blocks that
		/// case in canAskNow.
		/// </summary>
		public bool canAskInCurrentSession
		{ get { return sessionsToAks.ElementAtOrDefault(_questionCount) < sessionsFromLastQuestion; } }

		public bool hasEnoughWinStreak
		{ get { return _currentWinStreak >= winStreakToAsk; } }

		public bool canAskNow
		{ get { return platformHasRateUs && !_completed && canAskMore && canAskInCurrentSession && hasEnoughWinStreak; } }

		public int questionCount
		{ get { return _questionCount; } }
				
		private void Awake()
		{
			_info = DBUtils.GetDBItem(this);
			_platformHelper = AppModules.GetInstance<CurrentPlatformHelper>();
		}
		
		void OnEnable()
		{
			Ride.localPlayerFinished += OnLocalPlayerFinished;
			App.reloadSettings += OnReloadSettings;
		}

		void OnDisable()	
		{
			Ride.localPlayerFinished -= OnLocalPlayerFinished;
			App.reloadSettings -= OnReloadSettings;
		}
		
		private void OnLocalPlayerFinished()
		{
			// Only a first-place finish extends the streak; any other finish resets it to zero.
			if (Ride.instance.localPlayer.stateData.rideResultPosition == 1)
				++_currentWinStreak;
			else
				_currentWinStreak = 0;
		}
		
		private void OnReloadSettings()
		{
			var settings = _info.settings;
			_lastAskedSession = settings.GetInt32("lastAskedSession", 0);
			_questionCount = settings.GetInt32("questionCount", 0);
			_completed = settings.GetBool("completed", false);
		}

		public void MarkAsAked()
		{
			++_questionCount;
			_lastAskedSession = currentSession;
			SaveSettings();
		}
		
		public void MarkAsCompleted()
		{
			_completed = true;
			SaveSettings();
		}
		
		private void SaveSettings()
		{
			var settings = _info.settings;
			settings.Set("lastAskedSession", _lastAskedSession);
			settings.Set("questionCount", _questionCount);
			settings.Set("completed", _completed);
			DBSettingsUtils.UpdateSettings(_info, true);
		}
	}
}
