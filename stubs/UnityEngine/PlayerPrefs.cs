// Stand-in for Unity's UnityEngine.PlayerPrefs (engine: not rebuilt): int, float and string values by key, read from
// and written by Save to PlayerPrefs.json under Application.persistentDataPath (read again when that path changes).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Values
        {
            get
            {
                // A change of persistentDataPath drops values not yet saved and reads the file
                // under the new path; Unity does not keep its prefs under that folder.
                if (store == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    store = File.Exists(loadedFrom) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(loadedFrom)) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.floats.TryGetValue(key, out var value) ? value : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.strings.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) { DeleteKey(key); Values.ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); Values.floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); Values.strings[key] = value ?? ""; }

        public static bool HasKey(string key) => Values.ints.ContainsKey(key) || Values.floats.ContainsKey(key) || Values.strings.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Values.ints.Remove(key);
            Values.floats.Remove(key);
            Values.strings.Remove(key);
        }

        public static void DeleteAll()
        {
            store = new Store();
            loadedFrom = FilePath;
        }

        /// <summary>
        /// Only a call here writes the file, whereas Unity also writes the prefs to disk by itself
        /// when the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }
    }
}
