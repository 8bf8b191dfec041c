// Stand-in for UnityEngine's PlayerPrefs: keys kept in playerprefs.txt under
// Application.persistentDataPath (one "type<TAB>key<TAB>value" line each), rewritten on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<string, string>> data; // key -> (type, value)
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, KeyValuePair<string, string>> Data
        {
            get
            {
                string file = FilePath;
                if (data != null && loadedFrom == file) return data;
                data = new Dictionary<string, KeyValuePair<string, string>>();
                loadedFrom = file;
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length == 3) data[Unescape(p[1])] = new KeyValuePair<string, string>(p[0], Unescape(p[2]));
                    }
                return data;
            }
        }

        static string Get(string key, string type)
        {
            return Data.TryGetValue(key, out var e) && e.Key == type ? e.Value : null;
        }

        static void Set(string key, string type, string value)
        {
            Data[key] = new KeyValuePair<string, string>(type, value);
            // Every set writes the whole file at once; Unity keeps changes in memory until Save or
            // quit.
            Write();
        }

        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var e in data) sb.Append(e.Value.Key).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(e.Value.Value)).Append('\n');
            string tmp = loadedFrom + ".tmp";
            File.WriteAllText(tmp, sb.ToString());
            File.Move(tmp, loadedFrom, true);
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, "int");
            return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key, "float");
            return v != null ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, "string") ?? defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }

        public static void DeleteAll()
        {
            Data.Clear();
            Write();
        }
    }
}
