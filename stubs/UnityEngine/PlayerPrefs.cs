// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in DataFolder/PlayerPrefs.txt (one "type key value" line each).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static readonly object gate = new object();

        static string FilePath { get { return Path.Combine(ConsolePlayer.DataFolder, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> All()
        {
            if (prefs != null) return prefs;
            prefs = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return prefs;
            foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                string[] p = line.Split(new[] { '\t' }, 3);
                if (p.Length < 3) continue;
                string key = Unescape(p[1]), v = Unescape(p[2]);
                if (p[0] == "i") prefs[key] = int.Parse(v, CultureInfo.InvariantCulture);
                else if (p[0] == "f") prefs[key] = float.Parse(v, CultureInfo.InvariantCulture);
                else prefs[key] = v;
            }
            return prefs;
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        static T Get<T>(string key, T fallback)
        {
            lock (gate) { object v; return All().TryGetValue(key, out v) && v is T ? (T)v : fallback; }
        }

        /// <summary>
        /// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { lock (gate) { All()[key] = value; Write(); } }

        static void Write()
        {
            var b = new StringBuilder();
            foreach (var kv in All())
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                b.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            Directory.CreateDirectory(ConsolePlayer.DataFolder);
            File.WriteAllText(FilePath, b.ToString(), new UTF8Encoding(false));
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { lock (gate) return All().ContainsKey(key); }
        public static void Save() { lock (gate) Write(); }

        internal static void Reset() { lock (gate) prefs = null; }
    }
}
