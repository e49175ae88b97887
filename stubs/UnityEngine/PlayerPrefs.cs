// Part of the engine stand-in for Unity (Unity does not run here): PlayerPrefs kept in a JSON file (EngineHost.PlayerPrefsPath).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// The file: {"int": {key: n}, "float": {key: f}, "string": {key: "s"}}.
		sealed class Store
		{
			public Dictionary<string, int> @int { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> @float { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> @string { get; set; } = new Dictionary<string, string>();
		}

		static readonly object gate = new object();
		static Store store;
		static string loadedFrom;

		static Store Data
		{
			get
			{
				string path = EngineHost.PlayerPrefsPath;
				if (store == null || loadedFrom != path)
				{
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
					loadedFrom = path;
				}
				return store;
			}
		}

		internal static void Forget() { lock (gate) store = null; }

		static void Remove(string key) { Data.@int.Remove(key); Data.@float.Remove(key); Data.@string.Remove(key); }

		public static void SetInt(string key, int value) { lock (gate) { Remove(key); Data.@int[key] = value; } }
		public static void SetFloat(string key, float value) { lock (gate) { Remove(key); Data.@float[key] = value; } }
		public static void SetString(string key, string value) { lock (gate) { Remove(key); Data.@string[key] = value; } }
		public static int GetInt(string key, int defaultValue = 0) { lock (gate) return Data.@int.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { lock (gate) return Data.@float.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { lock (gate) return Data.@string.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { lock (gate) return Data.@int.ContainsKey(key) || Data.@float.ContainsKey(key) || Data.@string.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (gate) Remove(key); }
		public static void DeleteAll() { lock (gate) { store = new Store(); loadedFrom = EngineHost.PlayerPrefsPath; } }

		/// <summary>
		/// Only this call writes the file, where Unity also writes on quit, so unsaved changes are
		/// lost when Forget runs or the path changes.
		/// </summary>
		public static void Save()
		{
			lock (gate)
			{
				string path = EngineHost.PlayerPrefsPath;
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
				File.WriteAllText(path, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
			}
		}
	}
}
