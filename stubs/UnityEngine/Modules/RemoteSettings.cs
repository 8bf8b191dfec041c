// Stand-in for UnityEngine's RemoteSettings: values come from a key=value file (CITY2017_REMOTE_SETTINGS,
// else remote-settings.txt beside the stubs assembly); a missing key gives the default passed, else
// false/0. Updated is raised once on the first frame after first use, as after the service's fetch.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;

        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        static RemoteSettings()
        {
            string file = Environment.GetEnvironmentVariable("CITY2017_REMOTE_SETTINGS");
            if (string.IsNullOrEmpty(file))
                file = Path.Combine(Path.GetDirectoryName(typeof(RemoteSettings).Assembly.Location), "remote-settings.txt");
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && !line.StartsWith("#")) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            else
                Debug.LogWarning("RemoteSettings: no file " + file);
            PlayerLoop.BeforeUpdate += FirstFrame;
        }

        static void FirstFrame()
        {
            PlayerLoop.BeforeUpdate -= FirstFrame;
            Updated?.Invoke();
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return values.TryGetValue(key, out string v) && bool.TryParse(v, out bool b) ? b : defaultValue;
        }
    }
}
