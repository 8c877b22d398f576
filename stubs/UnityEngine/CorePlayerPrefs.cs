// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): key/value settings kept in
// <persistentDataPath>/PlayerPrefs.json as {"int":{..},"float":{..},"string":{..}}; loaded lazily, written on Save
// and on Application.Quit.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> @int { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> @float { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> @string { get; set; } = new Dictionary<string, string>();
		}

		static Store _store;
		/// <summary>
		/// Every call takes this lock, so any thread can read and write settings here, whereas
		/// Unity throws when PlayerPrefs is used off the main thread.
		/// </summary>
		static readonly object _lock = new object();

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Store Data
		{
			get
			{
				if (_store == null)
					_store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
				return _store;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { lock (_lock) return Data.@int.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { lock (_lock) return Data.@float.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { lock (_lock) return Data.@string.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { lock (_lock) { DeleteKey(key); Data.@int[key] = value; } }
		public static void SetFloat(string key, float value) { lock (_lock) { DeleteKey(key); Data.@float[key] = value; } }
		public static void SetString(string key, string value) { lock (_lock) { DeleteKey(key); Data.@string[key] = value ?? ""; } }
		public static bool HasKey(string key) { lock (_lock) return Data.@int.ContainsKey(key) || Data.@float.ContainsKey(key) || Data.@string.ContainsKey(key); }
		public static void DeleteKey(string key)
		{
			lock (_lock) { Data.@int.Remove(key); Data.@float.Remove(key); Data.@string.Remove(key); }
		}
		public static void DeleteAll() { lock (_lock) _store = new Store(); }

		public static void Save()
		{
			lock (_lock)
				if (_store != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(_store, new JsonSerializerOptions { WriteIndented = true }));
		}

		// Forgets unsaved values; the file is read again on next use.
		internal static void Reload() { lock (_lock) _store = null; }
	}
}
