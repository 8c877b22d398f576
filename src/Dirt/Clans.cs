/*
 * Owns the player's current clan and the server commands that change it. When the clan is set from
 * the login result, from create and join replies or from reloads, it goes through SetCurrentClan.
 * SetCurrentClan decodes the "clanData" child and raises reloadClandData, which ClanChat uses to
 * refresh online members. currentClanChanged signals a different clan or none, and ClanChat then
 * reloads its history; currentClanDataChanged signals new data for the same clan. After successful
 * edits, joins, leaves and reloads, the cached details for the clan id are cleared so the next
 * lookup fetches them again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;
using Object = System.Object;

namespace Vellatix.Dirt {
	public class Clans: MonoBehaviour, ILoginResultLoader {

		public static event Action currentClanChanged;

		public static event Action currentClanDataChanged;

		public static event Action<IDictionary<String, Object>> reloadClandData;

		[NotNullField]
		public GameServerCommandInfo createClanCommand;

		[NotNullField]
		public GameServerCommandInfo editClanDataCommand;

		[NotNullField]
		public GameServerCommandInfo joinClanCommand;

		[NotNullField]
		public GameServerCommandInfo leaveClanCommand;

		[NotNullField]
		public GameServerCommandInfo reloadClanCommand;

		[NotNullField]
		public GameServerCommandInfo loadFullClanDataCommand;

		[NotNullField]
		public GameServerCommandInfo kickClanMemberCommand;

		#region data

		/// <summary>
		/// Null when the player is in no clan; hasCurrentClan tests exactly this.
		/// </summary>
		private ClanDataDetails _currentClanData;

		public IClanDataDetails currentClanData { get { return _currentClanData; } }

		public Boolean hasCurrentClan { get { return _currentClanData != null; } }

		#endregion
		#region load login result

		void ILoginResultLoader.LoadLoginResult(IDictionary<String, Object> data) {
			// A login response without a "clanData" child leaves the player without a clan.
			SetCurrentClan(data);
			CommonUtils.SafeInvoke(currentClanChanged);
		}

		#endregion
		#region actions

		public void CreateClan(ClanData clanData) {
			var command = GameServer.instance.CreateCommand(createClanCommand);
			command.data.Set("clanName", clanData.name);
			command.data.Set("clanLogo", clanData.logo);
			command.data.Set("clanCountry", clanData.country);
			command.data.Set("userRatingRestriction", clanData.ratingRestriction);
			command.data.Set("clanDescription", clanData.description);
			command.data.Set("privateMode", clanData.privateMode);
			// Runs after the server reply; on failure nothing changes locally.
			command.callback += () => {
				if (command.GetResultFlag()) {
					SetCurrentClan(command.result);
					CommonUtils.SafeInvoke(currentClanChanged);
				}
			};
			command.start();
		}

		public void EditClanData(ClanData clanData) {
			var command = GameServer.instance.CreateCommand(editClanDataCommand);
			command.data.Set("clanName", clanData.name);
			command.data.Set("clanLogo", clanData.logo);
			command.data.Set("clanCountry", clanData.country);
			command.data.Set("userRatingRestriction", clanData.ratingRestriction);
			command.data.Set("clanDescription", clanData.description);
			command.data.Set("privateMode", clanData.privateMode);
			command.callback += () => {
				// Only the cache is cleared here; _currentClanData keeps its old values until a
				// reload sets new ones.
				if (command.GetResultFlag()) {
					ClearCacheForCurrentClan();
				}
			};
			command.start();
		}

		public void JoinClan(IClanData clanData) {
			var command = GameServer.instance.CreateCommand(joinClanCommand);
			command.data.Set("clanId", clanData.id);
			command.callback += () => {
				if (command.GetResultFlag()) {
					SetCurrentClan(command.result);
					// SetCurrentClan runs first so the cache clear uses the id of the clan just
					// joined.
					ClearCacheForCurrentClan();
					CommonUtils.SafeInvoke(currentClanChanged);
				}
			};
			command.start();
		}

		public void LeaveClan() {
			var command = GameServer.instance.CreateCommand(leaveClanCommand);
			command.callback += () => {
				if (command.GetResultFlag()) {
					// The cache is cleared before the clan is set to null, since the clear needs
					// its id.
					ClearCacheForCurrentClan();
					_currentClanData = null;
					CommonUtils.SafeInvoke(currentClanChanged);
				}
			};
			command.start();
		}

		public void KickClanMember(String memberId) {
			var command = GameServer.instance.CreateCommand(kickClanMemberCommand);
			command.data.Set("memberId", memberId);
			command.callback = () => {
				if (command.GetResultFlag()) {
					// On success the kicked member's cached user details are dropped.
					AppModules.GetInstance<UserDataDetailsCache>().ClearCacheForId(memberId);
				}
			};
			command.start();
		}

		#endregion
		#region reload clan data

		/// <summary>
		/// Marks that a reload coroutine is running, so further requests only set
		/// _clanDataReloadRequired.
		/// </summary>
		private Boolean _currentClanReloading;

		private Boolean _clanDataReloadRequired;

		/// <summary>
		/// Merges requests: while a reload runs, more calls only set the flag, and the loop then
		/// runs once more. For example, three calls during one request lead to exactly one extra
		/// reload.
		/// </summary>
		public void ReloadCurrentClandData() {
			_clanDataReloadRequired = true;
			if (!_currentClanReloading) {
				StartCoroutine(C_ReloadClanData());
			}
		}

		private IEnumerator C_ReloadClanData() {
			_currentClanReloading = true;
			var serverProfile = AppModules.GetInstance<ServerProfile>();
			// The loop ends once no request is pending or the player is logged out, and both flags
			// are reset afterwards.
			while (_clanDataReloadRequired && serverProfile.isLoggedIn) {
				// Waits one frame first, so several requests made in the same frame merge into one
				// command.
				yield return 0;
				// The flag is cleared before sending, so a call that arrives during the request
				// triggers another pass.
				_clanDataReloadRequired = false;
				var command = GameServer.instance.CreateCommand(reloadClanCommand);
				command.callback += () => {
					if (command.GetResultFlag()) {
						SetCurrentClan(command.result);
						CommonUtils.SafeInvoke(currentClanDataChanged);
						ClearCacheForCurrentClan();
					}
				};
				yield return command.start();
			}
			_clanDataReloadRequired = false;
			_currentClanReloading = false;
		}

		public void SetCurrentClan(IDictionary<String, Object> data) {
			var jsonClanData = data.GetChild<IDictionary<String, Object>>("clanData", null);
			// Reset first so that a missing child leaves no clan; listeners receive the raw JSON,
			// which is null when there is no clan.
			_currentClanData = null;
			if (jsonClanData != null) {
				_currentClanData = jsonClanData.CreateDecoding<ClanDataDetails>();
			}
			CommonUtils.SafeInvoke(reloadClandData, jsonClanData);
		}

		private void ClearCacheForCurrentClan() {
			if (_currentClanData != null) {
				AppModules.GetInstance<ClanDataDetailsCache>().ClearCacheForId(_currentClanData.id);
			}
		}

		public static void MarkCurrentClanDataAsChanged() { CommonUtils.SafeInvoke(currentClanDataChanged); }

		#endregion
	}
}
