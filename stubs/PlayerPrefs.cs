// Stand-in for the Unity engine's PlayerPrefs: integers in memory, and in a text file ("key value" a
// line) once the host names one.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static string file { get; private set; }

        /// <summary>Keeps them in the host's file from now on, reading what it holds.</summary>
        public static void Use(string path)
        {
            file = path;
            foreach (string[] kv in File.ReadAllLines(path).Select(l => l.Split(' ')).Where(kv => kv.Length == 2))
                values[kv[0]] = int.Parse(kv[1]);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        static void Save()
        {
            if (file != null)
                File.WriteAllLines(file, values.Select(kv => kv.Key + " " + kv.Value));
        }
    }
}
