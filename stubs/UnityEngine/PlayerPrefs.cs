// Stand-in for Unity's PlayerPrefs: typed like Unity's (a key stored as one type reads as the default through
// another), kept in PlayerPrefs.txt under Application.persistentDataPath, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static readonly object sync = new object();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Load()
        {
            lock (sync)
            {
                values.Clear();
                if (!File.Exists(FilePath)) return;
                foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    var parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    var key = Unescape(parts[0]);
                    var text = Unescape(parts[2]);
                    switch (parts[1])
                    {
                        case "i": values[key] = int.Parse(text, CultureInfo.InvariantCulture); break;
                        case "f": values[key] = float.Parse(text, CultureInfo.InvariantCulture); break;
                        default: values[key] = text; break;
                    }
                }
            }
        }

        public static void Save()
        {
            lock (sync)
            {
                var sb = new StringBuilder();
                foreach (var pair in values)
                {
                    var kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                    var text = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                    sb.Append(Escape(pair.Key)).Append('\t').Append(kind).Append('\t').Append(Escape(text)).Append('\n');
                }
                File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            lock (sync)
            {
                values[key] = value;
                Save();
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (sync)
            {
                object value;
                return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static bool HasKey(string key) { lock (sync) return values.ContainsKey(key); }

        /// <summary>
        /// Only single keys can be removed here, unlike Unity's PlayerPrefs, which also has
        /// DeleteAll to clear every key.
        /// </summary>
        public static void DeleteKey(string key)
        {
            lock (sync)
            {
                values.Remove(key);
                Save();
            }
        }
    }
}
