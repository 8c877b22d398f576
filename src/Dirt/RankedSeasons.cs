/*
 * Holds the current ranked season and the player's unclaimed season results. The login result and
 * each successful update command pass their seasonData to ReloadSeason, which decodes it, rebuilds
 * PlayerRankUtils and restarts the polling coroutine. The coroutine checks once a second and
 * requests a fresh season when the player is logged in, the cooldown has run out, and the data is
 * missing or the next season's start time has passed. Profile reloads replace the result list and
 * raise gotSeasonResult whenever it is non-empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class RankedSeasons : MonoBehaviour, IProfileLoader, ILoginResultLoader
	{
		static public event Action gotSeasonResult;

		[NotNullField] public GameServerCommandInfo claimRewardCommand;
		[NotNullField] public GameServerCommandInfo updateSeasonCommand;
		/// <summary>
		/// In seconds of realtimeSinceStartup; 5 * 60 is five minutes.
		/// </summary>
		public float updateSeasonCooldown = 5 * 60f;

		private SeasonData _currentSeasonData;
		private bool _seasonDataIsCorrect;
		/// <summary>
		/// Starts at 0, so no update is requested until the app has run a full cooldown.
		/// </summary>
		private float _lastUpdateAt;
		private List<SeasonResultData> _seasonResults = new List<SeasonResultData>();

		public bool hasSeasonData
		{ get { return _seasonDataIsCorrect && _currentSeasonData != null; } }

		public SeasonData currentSeasonData
		{ get { return _currentSeasonData; } }

		public bool hasSeasonResult
		{ get { return _seasonResults.Count > 0; } }

		public List<SeasonResultData> seasonResults
		{ get { return _seasonResults; } }
		
		public float timeToNextUpdate
		{ get { return _lastUpdateAt + updateSeasonCooldown - Time.realtimeSinceStartup; } }

		void ILoginResultLoader.LoadLoginResult(IDictionary<string, object> data)
		{ ReloadSeason(data.GetChild<IDictionary<string, object>>("seasonData")); }

		void ReloadSeason(IDictionary<string, object> data)
		{
			// An empty dictionary is decoded instead, so _currentSeasonData is never null, but
			// hasSeasonData reports false.
			if (data == null) 
			{
				data = new Hash();
				_seasonDataIsCorrect = false;
			}
			else _seasonDataIsCorrect = true;
			
			_currentSeasonData = JsonCodingUtils.CreateDecoding<SeasonData>(data);
			PlayerRankUtils.ReloadDivisions(_currentSeasonData.divisions);
			this.RestartCoroutine(C_WaitForSeasonUpdate);
		}
		
		void IProfileLoader.Reload(bool reset, ServerProfileData data)
		{
			_seasonResults.Clear();
			_seasonResults.AddRange(data.data.GetDecodings<SeasonResultData>("seasonResults"));
			if ( _seasonResults.Any() ) CommonUtils.SafeInvoke(gotSeasonResult);
		}
		
		public void ClaimSeasonReward()
		{
			if (!hasSeasonResult)
			{
				Debug.LogWarning("No season rewards");
				return;
			}
			
			// Only the oldest listed result is claimed per call.
			var resultId = _seasonResults[0].id;
			var command = GameServer.instance.CreateCommand(claimRewardCommand);
			command.data.Set("resultId", resultId);
			command.callback = () => AppModules.GetInstance<Rewards>().ShowRewardDataFromCommand(command);
			command.start();
		}
		
		private bool IsNeedUpdateSeasonData()
		{ return !hasSeasonData || _currentSeasonData.secondBeforeNextStart <= 0; }
		
		IEnumerator C_WaitForSeasonUpdate()
		{
			var serverProfile = AppModules.GetInstance<ServerProfile>();
			bool updated = false;
			while ( !updated )
			{
				// Polls once per second until all three conditions allow a request.
				while ( !serverProfile.isLoggedIn || timeToNextUpdate > 0 || !IsNeedUpdateSeasonData() )
					yield return new WaitForSeconds(1);

				yield return UpdateSeasonData();
				// If the server still returns missing or stale data, the loop waits out another
				// cooldown and asks again.
				updated = !IsNeedUpdateSeasonData();
			}
		}
		
		public Coroutine UpdateSeasonData()
		{ return StartCoroutine(C_UpdateSeason()); }
		
		IEnumerator C_UpdateSeason()
		{ 
			var command = GameServer.instance.CreateCommand(updateSeasonCommand);
			yield return command.start();
			// Stamped even when the command fails, so a failure also waits a full cooldown.
			_lastUpdateAt = Time.realtimeSinceStartup;
			
			if ( command.GetResultFlag() )
				ReloadSeason(command.result.GetChild<IDictionary<string, object>>("seasonData"));
		}
	}
}
