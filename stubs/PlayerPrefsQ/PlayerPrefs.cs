// Stand-in for PlayerPrefs Q's store: keys and values kept in memory, read from and flushed to
// persistentDataPath/PlayerPrefsQ.txt, one "key=value" a line.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace PlayerPrefsQMod
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;

        static PlayerPrefs() { Player.ResetHooks += () => s_values = null; }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefsQ.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                    s_values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
                        : new Dictionary<string, string>();
                return s_values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Flush()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
