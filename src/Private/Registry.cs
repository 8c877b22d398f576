/*
 * Keeps one in-memory JSON copy for each DBStore. Each copy is loaded lazily from PlayerPrefs
 * under the store's name, and decoded first when the store is crypted. An entry holds a current
 * hash that callers edit and an original hash that matches what was last loaded or saved. Reset
 * and Update copy between those two for each item, while Save writes current to PlayerPrefs. An
 * item that is not a store maps to a child hash, named after the item, inside its own store or
 * inside DB.defaultStore when it has none. Every loaded store is written back when the application
 * quits or pauses.
 */
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Private {
	public class Registry : MonoBehaviour, IDebuggable {
		private class Entry {
			public readonly DBStore store;
			/// <summary>
			/// Working copy handed out by GetCurrent; it starts as a clone of original, so edits
			/// leave original unchanged until Save or Update.
			/// </summary>
			public readonly Json.Hash current;
			public readonly Json.Hash original;
			
			public Entry(DBStore store) {
				this.store = store;
				
				if (PlayerPrefs.HasKey(store.name)) {
					var val = PlayerPrefs.GetString(store.name);
					if (store.crypted) {
						val = val.Decode(store.cryptKey);
					}
					original = Json.Hash.FromString(val);
				}
				else {
					original = new Json.Hash();
				}
				current = original.CloneJsonObject<Json.Hash>();
				
				if (_instance != null && _instance.debugSettings.log) {
					_instance.Log("Load: " + store + "\n" + current);
				}						
			}
			
			public void Save() {
				var val = current.ToString();
				if (store.crypted) {
					val = val.Encode(store.cryptKey);
				}
				PlayerPrefs.SetString(store.name, val);
				// After writing, original is made to match current, so a later Reset restores the
				// values just saved.
				original.CopyFrom(current);
				
				if (_instance != null && _instance.debugSettings.log) {
					_instance.Log("Save: " + store + "\n" + current);
				}
			}
			
			public void Clear() {
				original.Clear();
				current.Clear();
			}
		}
		
		private static Registry _instance;
		
		/// <summary>
		/// Static, so entries are shared by all callers and are created on first access by
		/// GetEntry; SaveAll writes only the stores reached this way.
		/// </summary>
		private static Dictionary<DBStore, Entry> _entries = new Dictionary<DBStore, Entry>();
		
		public DebugSettings debugSettings;
		
		DebugSettings IDebuggable.debugSettings {
			get { return debugSettings; }
		}
		
		private static Entry GetEntry(DBStore store) {
			Entry res;
			if (!_entries.TryGetValue(store, out res)) {
				res = new Entry(store);
				_entries.Add(store, res);
			}
			return res;
		}
		
		public static Json.Hash GetCurrent(DBItem item) {
			if (item is DBStore) {
				return GetEntry((DBStore) item).current;
			}			
			// GetChildOrCreate adds the item's hash when it is missing, so merely reading an item
			// creates it in the data that Save later writes.
			return GetCurrent(item.store ?? DB.defaultStore).GetChildOrCreate<Json.Hash>(item.name);			
		}
		
		public static Json.Hash GetOriginal(DBItem item) {
			if (item is DBStore) {
				return GetEntry((DBStore) item).original;
			}						
			return GetOriginal(item.store ?? DB.defaultStore).GetChildOrCreate<Json.Hash>(item.name);
		}
	
		public static Json.Hash Reset(DBItem item) {
			var originalData = GetOriginal(item);
			var currentData = GetCurrent(item);
			currentData.CopyFrom(originalData);
			return currentData;
		}		
		
		public static void Save(DBStore store) {
			GetEntry(store).Save();
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// Accepts the current values without touching PlayerPrefs; they are persisted only by a
		/// later Save or SaveAll.
		/// </summary>
		public static void Update(DBItem item) {
			var originalData = GetOriginal(item);
			var currentData = GetCurrent(item);
			originalData.CopyFrom(currentData);
		}
		
		public static void Clear(DBStore store) {
			GetEntry(store).Clear();
		}

		public static void Clear(DBItem item) {
			if (item is DBStore) {
				Clear((DBStore) item);
				return;
			}
			var originalData = GetOriginal(item);
			var currentData = GetCurrent(item);
			originalData.Clear();
			currentData.Clear();
		}
		
		public static void SaveAll() {
			foreach (var e in _entries.Values) {
				e.Save();
			}
			PlayerPrefs.Save();
		}
		
		private void Awake() {
			this.CheckGlobalInstance(ref _instance);
		}

		private void OnApplicationQuit() {
			SaveAll();	
		}

		private void OnApplicationPause () {
			SaveAll();	
		}
	}
}
