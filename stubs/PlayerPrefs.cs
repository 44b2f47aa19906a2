// A stand-in for the Unity engine, not Unity: PlayerPrefs in a plain text file, one key=value a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

    /// <summary>
    /// Read on first use, written by Save and when the application quits. The file is the one that
    /// UNITY_STANDIN_PREFS names, else .standin-playerprefs in the user's home.
    /// </summary>
    public static class PlayerPrefs {
        internal static Dictionary<string, int> values;

        private static string FilePath => Environment.GetEnvironmentVariable ("UNITY_STANDIN_PREFS")
            ?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".standin-playerprefs");

        private static Dictionary<string, int> Values {
            get {
                if (values == null) {
                    values = new Dictionary<string, int> ();
                    if (File.Exists (FilePath))
                        foreach (var line in File.ReadAllLines (FilePath)) {
                            var i = line.IndexOf ('=');
                            if (i > 0) values[line.Substring (0, i)] = int.Parse (line.Substring (i + 1));
                        }
                }
                return values;
            }
        }

        public static int GetInt (string key, int defaultValue = 0) => Values.TryGetValue (key, out var value) ? value : defaultValue;
        public static void SetInt (string key, int value) => Values[key] = value;
        public static void DeleteKey (string key) => Values.Remove (key);
        public static void Save () => File.WriteAllLines (FilePath, Values.Select (pair => pair.Key + "=" + pair.Value));
    }
}
