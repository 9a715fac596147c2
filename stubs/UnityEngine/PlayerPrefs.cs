// Stand-in for UnityEngine.PlayerPrefs: kept in a file in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> data;

        static string File
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, object> Data
        {
            get
            {
                if (data == null)
                {
                    data = new Dictionary<string, object>();
                    if (System.IO.File.Exists(File))
                        foreach (var e in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File)))
                            data[e.Key] = e.Value.ValueKind == JsonValueKind.Number ? e.Value.GetInt32() : (object)e.Value.GetString();
                }
                return data;
            }
        }

        public static int GetInt(string key)
        {
            return Data.TryGetValue(key, out var v) && v is int i ? i : 0;
        }

        public static string GetString(string key)
        {
            return Data.TryGetValue(key, out var v) && v is string s ? s : "";
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        static void Set(string key, object value)
        {
            Data[key] = value;
            // Writes the whole file on every set, whereas Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(data));
        }
    }
}
