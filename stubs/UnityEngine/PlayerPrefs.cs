// Stand-in for UnityEngine.PlayerPrefs: kept in memory, written to PlayerPrefs.json in
// Application.persistentDataPath on Save (and when the host ends), read when that folder is set.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    public static class PlayerPrefs {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static string PrefsFile => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load() {
            values = File.Exists(PrefsFile)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(PrefsFile))
                : new Dictionary<string, JsonElement>();
        }
        public static void Save() {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(PrefsFile, JsonSerializer.Serialize(values));
        }

        static void Set(string key, object v) => values[key] = JsonSerializer.SerializeToElement(v);
        public static void SetInt(string key, int v) => Set(key, v);
        public static void SetFloat(string key, float v) => Set(key, v);
        public static void SetString(string key, string v) => Set(key, v);
        public static int GetInt(string key, int d = 0) =>
            values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out var i) ? i : d;
        /// <summary>
        /// Any number is read here, so a key set with SetInt also gives its value to GetFloat, and
        /// a whole float gives its value to GetInt. Unity keeps the types apart and returns the
        /// default.
        /// </summary>
        public static float GetFloat(string key, float d = 0f) =>
            values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : d;
        public static string GetString(string key, string d = "") =>
            values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : d;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
    }
}
