/*
 * Gathers progress from the achievement prefabs and reports it to each logged-in social platform
 * that supports achievements. Awake creates one progress component for each achievement that has a
 * platform key, and disables itself when there are none. Logins and server profile switches call
 * SendProgress, which sets a dirty flag and runs one queue coroutine. The queue waits for the app
 * and the server profile login, then repeats a full send pass for as long as the flag keeps being
 * set. Each pass reports an achievement to a platform only when the local fraction is higher than
 * the progress that platform has loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellatix.Dirt.Achievements;
using Vellatix.Json;
using Vellatix.Server;
using Vellatix.Social;

namespace Vellatix.Dirt
{
	public class GameSocialAchievements: MonoBehaviour, IDebuggable
	{
		//-----------------------------------------------------------------------------------------
		// Fields
		//-----------------------------------------------------------------------------------------
		public DebugSettings debugSettings;

		/// <summary>
		/// Caches the per-platform filtering done by GetAchievements.
		/// </summary>
		private static CachedQueries _queries = new CachedQueries();

		private CoroutineSingleton _sendCoroutine = new CoroutineSingleton();

		private Dictionary<GameSocialAchievementInfo, GameSocialAchievement> _achievements = new Dictionary<GameSocialAchievementInfo, GameSocialAchievement>();
		/// <summary>
		/// Whether the profile being replaced had data; read by OnProfileChanged.
		/// </summary>
		private bool _wasLoggedIn;

		/// <summary>
		/// Progress values taken just before a profile switch, compared after it to decide whether
		/// to resend.
		/// </summary>
		private Dictionary<GameSocialAchievementInfo, int> _syncedProgress = new Dictionary<GameSocialAchievementInfo, int>();
		
		private bool _changed = false;
		
		//-----------------------------------------------------------------------------------------
		// Properties
		//-----------------------------------------------------------------------------------------
		DebugSettings IDebuggable.debugSettings{get{ return debugSettings;}}

		//-----------------------------------------------------------------------------------------
		// Messages
		//-----------------------------------------------------------------------------------------
		private void Awake()
		{
			var socialAchievements = DB.GetItems<SocialAchievementKeyInfo>();

			foreach (var item in DB.GetItems<GameSocialAchievementInfo>())
			{
				// Only achievements named by some SocialAchievementKeyInfo get a progress
				// instance, which covers every achievement GetAchievements can return.
				if (socialAchievements.Any((i) => i.achievement == item))
						_achievements.Add(item, item.InstantiatePrefab<GameSocialAchievement>(transform));
			}

			if (!_achievements.Any())
			{
				DebuggableUtils.Log(this, "No social achivements");
				// Disabling in Awake keeps OnEnable from subscribing to login and profile events.
				enabled = false;
			}
		}
		
		private void OnEnable()
		{
			SocialBase.loggedIn += this.OnLoggedIn;
		    ServerProfile.beforeProfileChanged += OnBeforeProfileChanged;
		    ServerProfile.profileChanged += OnProfileChanged;
		}
		
		private void OnDisable()
		{
			SocialBase.loggedIn -= this.OnLoggedIn;
		    ServerProfile.beforeProfileChanged -= OnBeforeProfileChanged;
		    ServerProfile.profileChanged -= OnProfileChanged;
		}

		//-----------------------------------------------------------------------------------------
		// Methods
		//-----------------------------------------------------------------------------------------
		
		public void SendProgress()
		{
			// Each call sets the flag again, so a running queue makes one more pass and does not
			// start a second coroutine.
			_changed = true;
			_sendCoroutine.Start(this, C_SendProgressQueue());
		}
		
		public static SocialAchievementKeyInfo[] GetAchievements(SocialPlatformInfo platformInfo)
		{
			return _queries.FilterItems(DB.GetItems<SocialAchievementKeyInfo>(), platformInfo, (i) => i.socialPlatform);
		}

		private IEnumerator C_SendProgressQueue()
		{
			while (!App.isAppInited)
				yield return 0;
			
			var serverProfile = AppModules.GetInstance<ServerProfile>();

			while (!serverProfile.isLoggedIn)
				yield return 0;

			while (_changed)
			{
				// Waiting one frame lets several SendProgress calls in the same frame share one
				// pass.
				yield return 0;
				
				_changed = false;
				
				yield return StartCoroutine(C_SendProgress());
			}
		}
		
		private IEnumerator C_SendProgress()
		{
			foreach (var social in GameSocial.instance.initedSocials)
			{
				if (!social.isLoggedIn)
					continue;

				var socialAchievements = social.GetComponent<SocialAchievementable>();

				if (socialAchievements == null)
					continue;

				// The platform's loaded progress is needed for the comparison below, so reporting
				// waits until it is initialized.
				while (!socialAchievements.isInitialized)
					yield return 0;
				
				yield return StartCoroutine(C_SendPlatformAchievements(social, socialAchievements));
			}
		}

		private IEnumerator C_SendPlatformAchievements(SocialBase social, SocialAchievementable socialAchievements)
		{
			DebuggableUtils.LogFormat(this, "Report achievements to {0}", socialAchievements.info.name);
			foreach (var achievementInfo in GetAchievements(social.info))
			{
				var gameAchievement = achievementInfo.achievement;
				var currentValue = GetAchievementProgress(gameAchievement);
				var maxValue = gameAchievement.maxValue;
				// With maxValue 10, progress 4 gives 0.4 and 15 is clamped to 1; a maxValue of 0
				// gives 0.
				var currentPercent = Mathf.InverseLerp(0, maxValue, currentValue);

				var socialPercent = socialAchievements.GetLoadedProgress(achievementInfo.platformKey);

				// Equal or higher platform progress is skipped, so progress is never reported
				// downward.
				if (currentPercent <= socialPercent)
					continue;

				var wait = true;

				DebuggableUtils.LogFormat(this, "Report {0} {1}/{2}", achievementInfo.achievement.name, currentValue, maxValue);
				
				// The callback clears wait whatever the result, so the next report starts only
				// after this one finishes.
				socialAchievements.ReportAchievement(achievementInfo.platformKey, currentValue, maxValue, (r) => wait = false);
				
				while (wait)
					yield return 0;
			}
		}

		private int GetAchievementProgress(GameSocialAchievementInfo info)
		{
			return _achievements.GetValue(info, null).GetProgress();
		}
		
	    private void OnLoggedIn(SocialPlatformInfo info)
	    {
	        if (SocialPlatforms.GetSocialComponent<SocialAchievementable>(info) != null)
	            SendProgress();
	    }

	    private void OnBeforeProfileChanged()
	    {
	        // The snapshot is taken only when the outgoing profile had data.
	        _wasLoggedIn = AppModules.GetInstance<ServerProfile>().hasData;
	        _syncedProgress.Clear();
	        if(_wasLoggedIn)
	            _achievements.ForEach(p=> _syncedProgress.AddOrSet(p.Key, p.Value.GetProgress()));
	    }

        private void OnProfileChanged()
	    {
	        // Resends when the previous profile had no data, or when any achievement's progress
	        // differs from the snapshot.
	        if (!_wasLoggedIn || _syncedProgress.Any(p=>GetAchievementProgress(p.Key) != p.Value))
	            SendProgress();
	    }
	}
}
