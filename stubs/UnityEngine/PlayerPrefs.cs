// Stand-in for UnityEngine.PlayerPrefs (Unity's saved preferences): kept in prefs.txt under Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> (type letter i/f/s, value as text)
        static readonly Dictionary<string, (char type, string value)> prefs = new Dictionary<string, (char, string)>();
        static PlayerPrefs() { Load(); }
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");

        internal static void Load()
        {
            prefs.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split('\t');
                if (p.Length == 3 && p[1].Length == 1) prefs[Unescape(p[0])] = (p[1][0], Unescape(p[2]));
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var sb = new StringBuilder();
            foreach (var kv in prefs) sb.Append(Escape(kv.Key)).Append('\t').Append(kv.Value.type).Append('\t').Append(Escape(kv.Value.value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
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

        /// <summary>
        /// Each Set call writes the whole file straight away, unlike Unity, which keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, char type, string value) { prefs[key] = (type, value); Save(); }

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out var v) && v.type == 'i' ? int.Parse(v.value, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v.type == 's' ? v.value : "";
        public static bool HasKey(string key) => prefs.ContainsKey(key);
    }
}
