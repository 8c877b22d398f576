/*
 * Keeps a per-login cache of achievement progress keyed by id. OnLogin clears the cache and asks
 * the LoadAchievementsProgress override to fetch progress; its callback stores each entry and
 * calls OnInitialized. OnLogout clears the cache and calls OnUninitialized. Subclasses implement
 * the platform calls and can update entries through SetLoadedProgress.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace Vellatix.Social
{
	public class AchievementProgressData
	{
		public string id;
		public float progress;
	}

	public class AchievmentInfo : DBItem, ISocialKeyable
	{
		public IEnumerable<SocialPlatformKey> GetSocialKeys()
		{
			return platformKeys;
		}

		public SocialPlatformKey[] platformKeys;

		/// <summary>
		/// Explicit implementation returning the name member the class inherits.
		/// </summary>
		string ISocialKeyable.name { get { return name; } }
	}

	public class SocialAchievementable : SocialComponent
	{
		private Dictionary<string, AchievementProgressData> _loadedProgress = new Dictionary<string, AchievementProgressData>();

		public bool achievementsProgressLoaded { get; private set; }

		public void ReloadAchievementsProgress()
		{
			// Runs before the cache is cleared.
			CheckLogin();
			ClearAchievementsLoadedProgress();
			LoadAchievementsProgress(OnLoadAchievementsProgress);
		}

		private void OnLoadAchievementsProgress(bool loaded, AchievementProgressData[] progress)
		{
			// Stored even when loaded is false, and OnInitialized is still called; a null progress
			// array makes the foreach throw.
			achievementsProgressLoaded = loaded;
			foreach (var data in progress)
			{
				// A later entry with the same id overwrites an earlier one.
				_loadedProgress.AddOrSet(data.id, data);
			}
			OnInitialized();
		}

		public void ClearAchievementsLoadedProgress()
		{
			achievementsProgressLoaded = false;
			_loadedProgress.Clear();
			OnUninitialized();
		}

		public float GetLoadedProgress(string id)
		{
			var data = _loadedProgress.GetValue(id);
			// An id never loaded reads as 0, the same as real zero progress.
			return data == null ? 0f : data.progress;
		}

		protected void SetLoadedProgress(string id, float progress)
		{
			AchievementProgressData data;
			if (!_loadedProgress.TryGetValue(id, out data))
			{
				data = new AchievementProgressData()
				{
					id = id,
					progress = progress
				};
				_loadedProgress.Add(id, data);
			}
			else
			{
				// Updates the cached instance in place, so a reference obtained earlier sees the
				// new value.
				data.progress = progress;
			}
		}

		protected virtual void LoadAchievementsProgress(Action<bool, AchievementProgressData[]> callback)
		{
			throw new NotImplementedException();
		}

		public virtual void ReportAchievement(string id, int currentValue, int maxValue, Action<bool> callback)
		{
			throw new NotImplementedException();
		}

		public virtual void UnlockAchievement(string id, Action<bool> callback)
		{
			throw new NotImplementedException();
		}

		public virtual void ShowAchievements()
		{
			throw new NotImplementedException();
		}

		public override void OnLogin()
		{
			ReloadAchievementsProgress();
		}

		public override void OnLogout()
		{
			ClearAchievementsLoadedProgress();
		}
	}
}
