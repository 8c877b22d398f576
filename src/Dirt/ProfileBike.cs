/*
 * Keeps the player's bike part list and equipped bike in line with server data and sends part
 * commands. A login result loads the full part list into ServerItems. Each profile reload merges
 * updated and removed parts, rebuilds the bike, then flags new parts, in that order, so every step
 * sees the refreshed list. profileBikeData mirrors the server's equipped set, while
 * currentBikeData is edited locally, and SaveCurrentBike sends only the slots that differ. The ids
 * of new parts are kept in saved settings, and static events announce changes.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt {

	public class ProfileBike: MonoBehaviour, ILoginResultLoader, IProfileCustomLoader {

		#region Events
		/// <summary>
		/// The events are static, so listeners subscribe without needing a reference to this
		/// instance.
		/// </summary>
		public static event Action bikeChanged;
		public static event Action partsChanged;
		public static event Action partsRemoved;
		#endregion

		#region Fields
		[NotNullField]
		public GameServerCommandInfo equipBikePartCommand;
		[NotNullField]
		public GameServerCommandInfo disassembleBikePartCommand;
		[NotNullField]
		public GameServerCommandInfo disassembleBikePartsCommand;
		[NotNullField]
		public GameServerCommandInfo upgradeBikePartCommand;
		/// <summary>
		/// currentBikeData holds the local selection; profileBikeData is rebuilt from the server's
		/// stored ids on every LoadCurrentBike.
		/// </summary>
		public BikeData currentBikeData;
		public BikeData profileBikeData;
		#endregion

		#region Properties
		public StatData[] currentBikeStats { get; private set; }
		public PerkData[] currentBikePerks { get; private set; }
		public List<BikePartData> bikeParts { get { return _bikeParts; } }
		#endregion

		#region Settings
		void OnEnable() {
			App.reloadSettings += OnReloadSettings;
		}
		
		void OnDisable() {
			App.reloadSettings -= OnReloadSettings;
		}

		void OnReloadSettings() {
			// A settings reload fills the new-part id set from saved data through LoadNewParts.
			GameUtils.LoadSettings(this, LoadNewParts);
		}

		public void LoadNewParts(IDictionary<string, object> data) {
			_newPartIds.SetItems(data.GetEnumerable<string>("newParts"));
		}

		public void SaveNewParts(IDictionary<string, object> data) {
			data.Set("newParts", _newPartIds.ToArray());
		}
		#endregion

		#region Protocol
		void ILoginResultLoader.LoadLoginResult(IDictionary<string, object> data) {
			LoadParts(data);
		}
		
		void IProfileCustomLoader.Reload(ProfileReloadData reloadData) {
			// Merging comes first so that the bike rebuild below resolves ids against the updated
			// part list.
			reloadData.customChangesList.ForEach(MergeParts);
			// The local selection is dropped on a full reset, or when any profile change carries a
			// currentBikeData key.
			bool reset = reloadData.reset || reloadData.profileChangesList.Any(i => i.ContainsKey("currentBikeData"));
			LoadCurrentBike(reset, reloadData.profileData.data);
			// Receives only the reload's own reset flag, not the broader flag computed above.
			CheckNewBikeParts(reloadData.reset);
		}

		public void LoadParts(IDictionary<string, object> data) {
			IEnumerable<IDictionary<string, object>> partsData = data.GetChildren<IDictionary<string, object>>("bikeParts");
			ServerItems.SetItems<BikePartData>(partsData);
			BikePartListChanged();
		}

		public void BikePartListChanged() {
			_bikeParts.SetItems(ServerItems.GetItems<BikePartData>());
			// The list is sorted by BikeUtils.InverseCompareBikeParts before the id lookup is
			// rebuilt from it.
			_bikeParts.Sort(BikeUtils.InverseCompareBikeParts);
			_bikePartsById.Clear();
			// AddOrSet means that if an id appears twice, the later part in sorted order wins.
			_bikeParts.ForEach(p => _bikePartsById.AddOrSet(p.id, p));
			partsChanged.SafeInvoke();
		}
		
		public void MergeParts(IDictionary<string, object> data) {
			bool changes = false;
			// A single updated or removed entry is enough to rebuild the list and raise
			// partsChanged.
			foreach (IDictionary<string, object> updatedData in data.GetChildren<IDictionary<string, object>>("updatedBikeParts")) {
				ServerItems.UpdateItem<BikePartData>(updatedData);
				changes = true;
			}
			foreach (string removedId in data.GetEnumerable<string>("removedBikeParts")) {
				ServerItems.RemoveItem<BikePartData>(removedId);
				changes = true;
			}
			if (changes) {
				BikePartListChanged();
			}
		}
		
		public void LoadCurrentBike(bool resetCurrent, IDictionary<string, object> data) {
			IDictionary<string, object> bikeJsonData = data.GetChildOrCreate("currentBikeData");
			// Maps every part type in the database to the id stored under that type's name.
			var ids = DB.GetItems<BikePartType>().ToDictionary(k => k, v => bikeJsonData.GetString(v.name));
			profileBikeData = CreateProfileBikeData(ids);
			// A missing selection is initialised from the server's equipped parts, the same as on
			// reset.
			if (resetCurrent || currentBikeData == null) {
				currentBikeData = new BikeData();
				profileBikeData.parts.ForEach(currentBikeData.SetPart);
			} else {
				// Without a reset, the local choice is kept but re-resolved by id, so it points at
				// the freshly loaded part objects.
				var currentIds = DB.GetItems<BikePartType>().ToDictionary(k => k, v => currentBikeData.GetPart(v).id);
				currentBikeData = CreateProfileBikeData(currentIds);
			}
			UpdateCurrentBikeData();
		}
		
		public void CheckNewBikeParts(bool reset) {
			// On a reset, nothing is flagged as new, so every part present at that moment counts
			// as already seen.
			if (!reset) {
				foreach (BikePartData p in _bikeParts) {
					if (!_checkedBikeParts.Contains(p)) {
						MarkAsUnviewed(p);
					}
				}
			}
			// Records the current parts as checked, so the next reload flags only parts added
			// since then. Equipped parts are then always cleared from the new set.
			_checkedBikeParts.Clear();
			_bikeParts.ForEach(p => _checkedBikeParts.Add(p));
			foreach (BikePartData part in currentBikeData.parts) {
				MarkAsViewed(part);
			}
		}
		
		BikeData CreateProfileBikeData(IDictionary<BikePartType, string> ids) {
			BikeData bikeData = new BikeData();
			foreach (BikePartType partType in DB.GetItems<BikePartType>()) {
				string partId = ids.GetValue(partType) as string;
				// A part must match both the id and the type of the slot.
				BikePartData partData = _bikeParts.FirstOrDefault(p => p.id == partId && p.partType == partType);
				if (partData == null) {
					Debug.LogFormat("Missing {0} part: {1}", partType.name, partId);
					// If no part matches, a random part of the same type is picked, and the slot
					// is set only when one is found.
					partData = _bikeParts.Where(p => p.partType == partType).ToArray().RandomItem();
				}
				if (partData != null) {
					bikeData.SetPart(partData);
				}
			}
			return bikeData;
		}

		public BikeData CreateRandomBikeData() {
			BikeData bikeData = new BikeData();
			foreach (BikePartType partType in DB.GetItems<BikePartType>()) {
				var partsByType = _bikeParts.Where(p => p.partType == partType).ToArray();
				bikeData.SetPart(partsByType.RandomItem());
			}
			return bikeData;
		}
		
		public void DisassemblePart(BikePartData partData) {
			ServerCommand cmd = GameServer.instance.CreateCommand(disassembleBikePartCommand);
			cmd.data.Set("partId", partData.id);
			// The callback runs when the command completes. partsRemoved fires only when the
			// result flag is set, but rewards are shown either way.
			cmd.callback += () => {
				if (cmd.GetResultFlag()) {
					partsRemoved.SafeInvoke();
				}
				AppModules.GetInstance<Rewards>().ShowRewardDataFromCommand(cmd);
			};
			cmd.start();
		}

		public void DisassembleParts(BikePartData[] parts) {
			ServerCommand cmd = GameServer.instance.CreateCommand(disassembleBikePartsCommand);
			cmd.data.Set("partIds", parts.SelectArray(i => i.id));
			cmd.callback += () => {
				if (cmd.GetResultFlag()) {
					partsRemoved.SafeInvoke();
				}
				AppModules.GetInstance<Rewards>().ShowRewardDataFromCommand(cmd);
			};
			cmd.start();
		}

		public void EquipParts(BikePartData[] parts) {
			ServerCommand cmd = GameServer.instance.CreateCommand(equipBikePartCommand);
			cmd.data.Set("partIds", parts.SelectArray(p => p.id));
			cmd.start();
		}
		
		public void UpgradePart(BikePartData partData) {
			ServerCommand cmd = GameServer.instance.CreateCommand(upgradeBikePartCommand);
			cmd.data.Set("partId", partData.id);
			cmd.start();
		}
		#endregion
		
		#region Data
		public void UpdateCurrentBikeData() {
			currentBikeStats = BikeUtils.CalculateBikeStats(currentBikeData);
			// Stats are sorted by name, and perks below likewise, so display order does not depend
			// on the order of calculation.
			currentBikeStats.Sort(s => s.statInfo.name);
			currentBikePerks = BikeUtils.CalculateBikePerks(currentBikeData);
			currentBikePerks.Sort(p => p.perkInfo.name);
			bikeChanged.SafeInvoke();
		}

		public bool IsNew(BikePartData partData) {
			return _newPartIds.Contains(partData.id);
		}

		public void MarkAsUnviewed(BikePartData partData) {
			// HashSet.Add returns false for an id already present, so a repeat call neither marks
			// the part nor saves settings.
			if (_newPartIds.Add(partData.id)) {
				partData.MarkAsChanged();
				GameUtils.SaveSettings(this, SaveNewParts);
			}
		}

		public void MarkAsViewed(BikePartData partData) {
			if (_newPartIds.Remove(partData.id)) {
				partData.MarkAsChanged();
				GameUtils.SaveSettings(this, SaveNewParts);
			}
		}

		public void SaveCurrentBike() {
			List<BikePartData> changedParts = new List<BikePartData>();
			foreach (BikePartType pt in DB.GetItems<BikePartType>()) {
				BikePartData currentPart = currentBikeData.GetPart(pt);
				BikePartData profilePart = profileBikeData.GetPart(pt);
				// Compares the parts with != slot by slot. If only one slot differs, only that
				// part's id is sent to equip.
				if (currentPart != profilePart) {
					changedParts.Add(currentPart);
				}
			}
			if (changedParts.Any()) {
				EquipParts(changedParts.ToArray());
			}
		}
		#endregion
		
		#region Items
		private List<BikePartData> _bikeParts = new List<BikePartData>();
		HashSet<String> _newPartIds = new HashSet<string>();
		HashSet<BikePartData> _checkedBikeParts = new HashSet<BikePartData>();
		Dictionary<string, BikePartData> _bikePartsById = new Dictionary<string, BikePartData>();
		
		public BikePartData GetPart(string id) {
			return _bikePartsById.GetValue(id) as BikePartData;
		}
		#endregion

	}

}
