/*
 * Keeps the player's rider choices: the selected suit, plus a ProfileSuitEntry for each suit that
 * holds that suit's chosen style. Reload reads the server profile, keeping the stored suit apart
 * from the local one. SaveSuits sends an equip command only when the local state differs.
 * riderChanged fires on suit or style changes so that views can refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class ProfileRiders : MonoBehaviour, IProfileLoader
	{
		public static event Action riderChanged;

		//
		//	Data
		//

		private DBItem _info;
		[NotNullField]
		public GameServerCommandInfo equipCommand;

		private RiderSuitInfo _profileRiderSuit;
		private RiderSuitInfo _currentRiderSuit;

		/// <summary>
		/// Filled in Awake with one entry for each suit in RiderInfoUtils.suits.
		/// </summary>
		private Dictionary<RiderSuitInfo, ProfileSuitEntry> _suits = new Dictionary<RiderSuitInfo, ProfileSuitEntry>();

		public RiderSuitInfo riderSuit
		{
			get { return _currentRiderSuit; }
			set
			{
				// Setting the same suit again raises no event.
				if (_currentRiderSuit != value)
				{
					_currentRiderSuit = value;
					riderChanged.SafeInvoke();
				}
			}
		}

		public RiderData currentRiderData { get { return GetSuitEntry(riderSuit).currentRiderData; } }

		public RiderInfo defaultRider { get { return DB.GetItems<RiderInfo>().First(); } }

		//
		//	Unity Methods
		//

		void Awake()
		{
			_info = DBUtils.GetDBItem(this);
			foreach (var suit in RiderInfoUtils.suits)
			{
				var entry = new ProfileSuitEntry(suit);
				_suits.Add(suit, entry);
			}
		}

		//
		//	Methods
		//

		public ProfileSuitEntry GetSuitEntry(RiderSuitInfo info)
		{
			return _suits.GetValue(info);
		}

		public RiderSuitStyleInfo GetSuitStyle(RiderSuitInfo info)
		{
			return GetSuitEntry(info).currentStyleInfo;
		}

		public void SetSuitStyle(RiderSuitInfo info, RiderSuitStyleInfo style)
		{
			GetSuitEntry(info).currentStyleInfo = style;
			// Raised even when the style did not change.
			riderChanged.SafeInvoke();
		}

		public RiderData CreateRiderData()
		{
			return CreateRiderData(_currentRiderSuit);
		}

		public RiderData CreateRiderData(RiderSuitInfo info)
		{
			return GetSuitEntry(info).CreateRiderData();
		}

		//
		//	IProfileLoader
		//

		public void Reload(bool reset, ServerProfileData data)
		{
			LoadCurrentRider(reset, data.data);
			_suits.Values.ForEach(e => e.Reload(reset, data));
		}

		public void LoadCurrentRider(bool reset, IDictionary<string, object> data)
		{
			var currentRiderData = data.GetChildOrCreate("currentRiderData");
			_profileRiderSuit = currentRiderData.GetDBItem<RiderSuitInfo>("suit");

			// Without reset the local choice is kept, so an unsaved suit change survives a reload
			// and still counts in HasChanges.
			if (reset)
			{
				_currentRiderSuit = _profileRiderSuit;
			}
		}
 
		private bool HasChanges()
		{
			return _profileRiderSuit != _currentRiderSuit ||
				_suits.Values.Any(s => s.hasChanges);
		}

		public void SaveSuits()
		{
			if (!HasChanges())
			{
				return;
			}

			var command = GameServer.instance.CreateCommand(equipCommand);
			command.data.Set("suit", _currentRiderSuit.name);
			// Only the styles of entries with changes are sent, by name; if only the suit changed,
			// the styles array is empty.
			command.data.Set("styles", _suits.Values.Where(s => s.hasChanges).Select(s => s.currentStyleInfo.name).ToArray());
			command.start();
		}
	}
}
