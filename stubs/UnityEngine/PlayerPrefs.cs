// Stand-in for UnityEngine.PlayerPrefs (Unity engine): key-value store kept in PlayerPrefs.json under the persistent data path.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> [type letter i/f/s, value]; read on first use, written on every change.
        private static Dictionary<string, string[]> _data;

        /// <summary>
        /// Everything goes into this one JSON file, where Unity uses a platform store such as the
        /// registry on Windows.
        /// </summary>
        private static string FilePath { get { return Path.Combine(UnityHost.PersistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, string[]> Data
        {
            get
            {
                if (_data == null)
                {
                    _data = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string[]>();
                }
                return _data;
            }
        }

        internal static void ClearCache()
        {
            _data = null;
        }

        private static string Get(string key, string type)
        {
            return Data.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;
        }

        /// <summary>
        /// The whole file is rewritten on every call here, while Unity keeps changes in memory
        /// until Save or quit.
        /// </summary>
        private static void Set(string key, string type, string value)
        {
            Data[key] = new[] { type, value };
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, "i");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key, "f");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, "s") ?? defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }

        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }

        public static void SetString(string key, string value) { Set(key, "s", value); }

        public static void DeleteKey(string key)
        {
            Data.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(UnityHost.PersistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }
}
