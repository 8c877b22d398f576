/*
 * Runs clan searches against the server and keeps the last result list for the UI. It raises
 * searchResultChanged when the list is reset or a search finishes, and only one search runs at a
 * time.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt {
	public class ClansSearcher: MonoBehaviour {
		public static event Action searchResultChanged;

		[NotNullField]
		public GameServerCommandInfo findClanCommand;

		#region properties

		private Boolean _hasSearchResult;

		private List<ClanData> _searchResult = new List<ClanData>();

		public List<ClanData> searchResult { get { return _searchResult; } }

		public Boolean hasSearchResult { get { return _hasSearchResult; } }

		public String clanName {
			get;
			set;
		}

		public Boolean searching {
			get;
			private set;
		}

		#endregion
		#region methods

		public void ResetFilter() {
			clanName = String.Empty;
		}

		public void ResetSearch() {
			_searchResult.Clear();
			clanName = String.Empty;
			_hasSearchResult = false;
			CommonUtils.SafeInvoke(searchResultChanged);
		}

		public void FindClans(Boolean useFilter) {
			// Calls made while a search is running are ignored.
			if (searching) return;
			searching = true;
			var command = GameServer.instance.CreateCommand(findClanCommand);
			// Only with useFilter is clanName sent, while the player's country name is sent as
			// countryCode every time.
			if (useFilter) {
				command.data.Set("clanName", clanName);
			}
			var country = Profile.instance.country;
			command.data.Set("countryCode", country.name);
			command.callback += () => {
				if (command.GetResultFlag()) {
					var clanDatas = command.result.GetEnumerable<ClanData>(JsonCodingUtils.ConvertToDecoding<ClanData>, "clans");
					_searchResult.SetItems(clanDatas);
					_hasSearchResult = true;
				}
				// On failure the previous results stay, but searching is cleared and the event
				// still fires so the UI can stop waiting.
				searching = false;
				CommonUtils.SafeInvoke(searchResultChanged);
			};
			command.start();
		}

		#endregion
	}
}
