// Stand-in for Unity's PlayerPrefs: typed values kept in a text file (GAME_PREFS, else prefs.txt in the working
// folder), read at first use and again after Engine.Reset, written on each change. A line: type, key, value by tabs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;

        static string Path => Environment.GetEnvironmentVariable("GAME_PREFS") is string p && p != "" ? p : "prefs.txt";

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(Path))
                    foreach (string[] f in File.ReadAllLines(Path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                    {
                        string v = Regex.Unescape(f[2]);
                        data[Regex.Unescape(f[1])] = f[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : f[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return data;
            }
        }

        internal static void Reset() => data = null;

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        public static void Save() => File.WriteAllLines(Path, Data.Select(kv =>
            (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t"
            + Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));

        static void Set(string key, object value) { Data[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue) => Data.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Data.ContainsKey(key);
        /// <summary>
        /// Unity also has DeleteKey to remove one key, which this stub lacks.
        /// </summary>
        public static void DeleteAll() { Data.Clear(); Save(); }
    }
}
